/*
 * Builds one shopping-cart row in code. The row is a Grid with an 80-wide image column and a
 * star-sized text column showing the description, the unit price, the quantity and the amount,
 * plus a spacer row below. LoadDataTemplate creates a new Grid on every call and binds the value
 * labels to properties of the row's binding context. Fixed captions come from Traduci, and colours
 * and the font come from Risorsa. Risorsa searches the elements in parentValues before the
 * application resources. A tap anywhere on the row runs SelectItemCommand of the nearest
 * CarrelloViewModel ancestor context, passing the row's item.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using TeldeVex.Helpers;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class Carrello : ContentPage
    {
        private sealed class TemplateRigaCarrello
        {
            /// <summary>
            /// Elements searched in array order by Risorsa; the first VisualElement whose Resources
            /// holds the key wins. When null, only application resources are consulted.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // Read once per row: the medium size is used only for the description, and the
                // small size for every other label.
                double medio = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
                double piccolo = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                string carattere = (OnPlatform<string>)Risorsa("HelveticaNeue");
                // Unboxing to Color throws if Risorsa returns null, so these keys and
                // ColoreBoxArticolo must exist in some searched dictionary.
                Color coloreTesto = (Color)Risorsa("ColoreTesto");
                Color giallo = (Color)Risorsa("Giallo");

                // Rows 0–2 total 40+20+20 = 80, matching the 80×80 backdrop beside them. Row 3 is
                // Auto and takes its height from the spacer.
                var griglia = new Grid
                {
                    RowSpacing = 0,
                    Margin = new Thickness(0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(80) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(40) },
                        new RowDefinition { Height = new GridLength(20) },
                        new RowDefinition { Height = new GridLength(20) },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var tocco = new TapGestureRecognizer();
                // FindAncestorBindingContext climbs to the first ancestor whose BindingContext is
                // a CarrelloViewModel, so the command resolves only once the grid sits inside the
                // page's tree.
                tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectItemCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(CarrelloViewModel))));
                // "." passes the row's own binding context, the cart item, as the command
                // parameter.
                tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                griglia.GestureRecognizers.Add(tocco);

                // Only the top-left corner is rounded (radius 20); the other three stay square.
                var sfondo = new BoxView
                {
                    WidthRequest = 80,
                    HeightRequest = 80,
                    BackgroundColor = (Color)Risorsa("ColoreBoxArticolo"),
                    CornerRadius = new CornerRadius(20, 0, 0, 0)
                };
                // Spanning rows 0–2 makes the box cover exactly the 80 units of those rows.
                Grid.SetRowSpan(sfondo, 3);
                griglia.Children.Add(sfondo);

                // A 65-unit image centred in the 80-unit column leaves 7.5 units on each side.
                // DownsampleToViewSize decodes the image at view size instead of full size.
                var immagine = new SvgCachedImage
                {
                    WidthRequest = 65,
                    HeightRequest = 65,
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DownsampleToViewSize = true
                };
                Grid.SetRowSpan(immagine, 3);
                // SourceProperty is used as declared on CachedImage, which SvgCachedImage
                // inherits.
                immagine.SetBinding(CachedImage.SourceProperty, new Binding("Immagine"));
                griglia.Children.Add(immagine);

                var descrizione = new Label
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    VerticalOptions = LayoutOptions.Start,
                    FontFamily = carattere,
                    FontSize = medio,
                    TextColor = coloreTesto
                };
                // No row is set, so the description stays in row 0, the 40-unit row.
                Grid.SetColumn(descrizione, 1);
                descrizione.SetBinding(Label.TextProperty, new Binding("Descrizione"));
                griglia.Children.Add(descrizione);

                var rigaPrezzo = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(10, 5, 0, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Orientation = StackOrientation.Horizontal
                };
                // Row 1, column 1: the caption, the unit price and the currency symbol sit side by
                // side in the order they are added.
                Grid.SetRow(rigaPrezzo, 1);
                Grid.SetColumn(rigaPrezzo, 1);

                var etichettaPrezzo = new Label
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Start,
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = coloreTesto
                };
                // The caption comes from a translation key, while the yellow label after it shows
                // the item's own Prezzo value.
                etichettaPrezzo.SetBinding(Label.TextProperty, Traduci("Prezzo"));
                rigaPrezzo.Children.Add(etichettaPrezzo);

                var valorePrezzo = new Label
                {
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = giallo
                };
                valorePrezzo.SetBinding(Label.TextProperty, new Binding("Prezzo"));
                rigaPrezzo.Children.Add(valorePrezzo);

                var simboloPrezzo = new Label
                {
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = giallo
                };
                simboloPrezzo.SetBinding(Label.TextProperty, Traduci("SimboloEuro"));
                rigaPrezzo.Children.Add(simboloPrezzo);
                griglia.Children.Add(rigaPrezzo);

                // Row 2 holds two horizontal groups, quantity first and then amount, each made of
                // a caption and a yellow value.
                var rigaTotali = new StackLayout
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    Orientation = StackOrientation.Horizontal
                };
                Grid.SetRow(rigaTotali, 2);
                Grid.SetColumn(rigaTotali, 1);

                var gruppoQuantita = new StackLayout
                {
                    Spacing = 0,
                    Margin = new Thickness(10, 0, 0, 0),
                    Orientation = StackOrientation.Horizontal
                };

                var etichettaQuantita = new Label
                {
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = coloreTesto
                };
                // The caption uses the key QuantitaBreve, while the value label binds to the
                // item's Quantita.
                etichettaQuantita.SetBinding(Label.TextProperty, Traduci("QuantitaBreve"));
                gruppoQuantita.Children.Add(etichettaQuantita);

                var valoreQuantita = new Label
                {
                    Margin = new Thickness(5, 0, 0, 0),
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = giallo
                };
                valoreQuantita.SetBinding(Label.TextProperty, new Binding("Quantita"));
                gruppoQuantita.Children.Add(valoreQuantita);
                rigaTotali.Children.Add(gruppoQuantita);

                var gruppoImporto = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal
                };

                // The left margin of 10 separates this caption from the quantity group, and the
                // right margin of 5 separates it from its value.
                var etichettaImporto = new Label
                {
                    Margin = new Thickness(10, 0, 5, 0),
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = coloreTesto
                };
                etichettaImporto.SetBinding(Label.TextProperty, Traduci("Importo"));
                gruppoImporto.Children.Add(etichettaImporto);

                var valoreImporto = new Label
                {
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = giallo
                };
                valoreImporto.SetBinding(Label.TextProperty, new Binding("Importo"));
                gruppoImporto.Children.Add(valoreImporto);

                var simboloImporto = new Label
                {
                    FontFamily = carattere,
                    FontSize = piccolo,
                    TextColor = giallo
                };
                // Traduci builds a new binding on each call, so the symbol here is separate from
                // the one in the price row.
                simboloImporto.SetBinding(Label.TextProperty, Traduci("SimboloEuro"));
                gruppoImporto.Children.Add(simboloImporto);
                rigaTotali.Children.Add(gruppoImporto);
                griglia.Children.Add(rigaTotali);

                // The transparent 20-unit box fixes the height of the Auto row 3. It spans both
                // columns and gives a gap between consecutive rows.
                var separatore = new BoxView
                {
                    HeightRequest = 20,
                    BackgroundColor = Color.Transparent
                };
                Grid.SetRow(separatore, 3);
                Grid.SetColumnSpan(separatore, 2);
                griglia.Children.Add(separatore);

                return griglia;
            }

            /// <summary>
            /// Returns the first match: the parentValues elements in order, then
            /// Application.Current. It returns null when no source has the key.
            /// </summary>
            private object Risorsa(string chiave)
            {
                if (parentValues != null)
                {
                    foreach (var genitore in parentValues)
                    {
                        // Entries that are not VisualElements are skipped without error.
                        if (genitore is VisualElement elemento && elemento.Resources.TryGetValue(chiave, out var valore))
                            return valore;
                    }
                }
                // The Application.Current check lets the lookup fall through to null when no
                // application instance exists.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(chiave, out var risorsa))
                    return risorsa;
                return null;
            }

            private static BindingBase Traduci(string chiave)
            {
                // The key is used as the extension's Text, and ProvideValue is called without a
                // service provider. The result is the binding that each caption label sets on its
                // Text property.
                return new TranslateExtension { Text = chiave }.ProvideValue(null);
            }
        }
    }
}
