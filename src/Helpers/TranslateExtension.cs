using System;
using TeldeVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Helpers
{
    /// <summary>
    /// {helpers:Translate Key}: a binding to the string of that key in AppResources, in the current culture.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension<BindingBase>
    {
        public string Text { get; set; }

        public string StringFormat { get; set; }

        public BindingBase ProvideValue(IServiceProvider serviceProvider)
        {
            var testo = AppResources.ResourceManager.GetString(Text, AppResources.Culture);
            return new Binding(".", BindingMode.OneWay, source: testo, stringFormat: StringFormat);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }
    }
}
