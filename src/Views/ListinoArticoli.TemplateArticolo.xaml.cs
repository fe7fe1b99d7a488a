/*
 * Builds the per-item layout for product rows on the price-list page, binding each control by
 * property name to the item's data. An image sits under a loading indicator, followed by the
 * description and pricing labels whose visibility hangs on the offer flag.
 */
using TeldeVex.Models;
using Prism.Navigation;
using Xamarin.CommunityToolkit.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlFilePath("Views\\ecommerce\\ListinoArticoli.xaml")]
    public partial class ListinoArticoli : ContentPage
    {
        private static DataTemplate CreaTemplateArticolo()
        {
            // The factory lambda runs each time the template is applied to an item, so every item
            // gets its own controls, and the bindings resolve against that item's binding context.
            return new DataTemplate(() =>
            {
                var immagine = new Image { Aspect = Aspect.AspectFit, HeightRequest = 120 };
                immagine.SetBinding(Image.SourceProperty, nameof(Articolo.Immagine));

                var indicatore = new ActivityIndicator { IsRunning = true };
                indicatore.SetBinding(VisualElement.IsVisibleProperty, nameof(Articolo.IsVisibleActivityIndicator));

                var descrizione = new Label();
                descrizione.SetBinding(Label.TextProperty, nameof(Articolo.Descrizione));

                var offerta = new Label { Text = "Offerta" };
                offerta.SetBinding(VisualElement.IsVisibleProperty, nameof(Articolo.InOfferta));

                var prezzoPieno = new Label { TextDecorations = TextDecorations.Strikethrough };
                prezzoPieno.SetBinding(VisualElement.IsVisibleProperty, nameof(Articolo.InOfferta));
                // "{0:C}" formats the price as currency in the current culture.
                prezzoPieno.SetBinding(Label.TextProperty, nameof(Articolo.PrezzoVendita), stringFormat: "{0:C}");

                var prezzoOfferta = new Label { FontAttributes = FontAttributes.Bold };
                prezzoOfferta.SetBinding(VisualElement.IsVisibleProperty, nameof(Articolo.InOfferta));
                prezzoOfferta.SetBinding(Label.TextProperty, nameof(Articolo.PrezzoVenditaInOfferta), stringFormat: "{0:C}");

                var prezzo = new Label();
                // The inverted converter makes the visibility rules exclusive: with InOfferta
                // true, the badge, struck-through full price and bold offer price show and this
                // label hides; with false, only this plain price shows.
                prezzo.SetBinding(VisualElement.IsVisibleProperty, nameof(Articolo.InOfferta), converter: new InvertedBoolConverter());
                prezzo.SetBinding(Label.TextProperty, nameof(Articolo.PrezzoVendita), stringFormat: "{0:C}");

                return new StackLayout
                {
                    Children =
                    {
                        new Grid { Children = { immagine, indicatore } },
                        descrizione,
                        offerta,
                        prezzoPieno,
                        prezzoOfferta,
                        prezzo
                    }
                };
            });
        }
    }
}
