/*
 * Builds this page's controls at runtime by loading the XAML resource tied to ListinoArticoli and
 * applying it to this instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Syncfusion.XForms.Buttons;
using TeldeVex.Models;
using TeldeVex.ViewModels;

namespace TeldeVex.Views
{
    public partial class ListinoArticoli : ContentPage
    {
        private void CaricaXaml()
        {
            // Passing the type explicitly makes the lookup use this class's XAML, even when the
            // instance is a subclass.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::TeldeVex.Views.ListinoArticoli));
        }
    }
}
