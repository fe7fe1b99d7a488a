/*
 * Builds the data template for drawer menu entries: each entry shows its icon beside its
 * description, with a thin coloured line below, all bound by property name to the entry's menu
 * item.
 */
using TeldeVex.Models;
using TeldeVex.Resources;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : ContentPage
    {
        private static DataTemplate CreaTemplateMenuDrawer()
        {
            // The factory runs once per displayed item, so every entry gets its own views, bound
            // to that item.
            return new DataTemplate(() =>
            {
                var icona = new Image
                {
                    VerticalOptions = LayoutOptions.Center
                };
                icona.SetBinding(Image.SourceProperty, nameof(MenuDrawer.Icona));

                var descrizione = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                descrizione.SetBinding(Label.TextProperty, nameof(MenuDrawer.Descrizione));

                // The height of 2 gives a thin line, and FillAndExpand stretches it across the
                // full width.
                var lineaColorata = new BoxView
                {
                    HeightRequest = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                lineaColorata.SetBinding(BoxView.ColorProperty, nameof(MenuDrawer.LineaColorata));

                var riga = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { icona, descrizione }
                };

                // A StackLayout is vertical by default, so the coloured line sits under the icon
                // row.
                return new StackLayout
                {
                    Children = { riga, lineaColorata }
                };
            });
        }
    }
}
