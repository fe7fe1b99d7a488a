// Stand-in for Syncfusion's SfCarousel: a plain ContentView showing one view per item of ItemsSource,
// made from ItemTemplate, side by side.
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    public class SfCarousel : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfCarousel), null,
                propertyChanged: (carosello, vecchio, nuovo) => BindableLayout.SetItemsSource(((SfCarousel)carosello)._elementi, (IEnumerable)nuovo));

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfCarousel), null,
                propertyChanged: (carosello, vecchio, nuovo) => BindableLayout.SetItemTemplate(((SfCarousel)carosello)._elementi, (DataTemplate)nuovo));

        /// <summary>
        /// There is no SelectedIndex or swiping, so every item stays in view, unlike Syncfusion's
        /// carousel.
        /// </summary>
        private readonly StackLayout _elementi = new StackLayout { Orientation = StackOrientation.Horizontal };

        public SfCarousel()
        {
            Content = _elementi;
        }

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
    }
}
