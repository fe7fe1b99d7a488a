/*
 * Builds in code the visual for one booking row of GestionePrenotazioni: a five-column grid with a
 * lock or delete icon, a stacked date, a framed time, an image and three detail labels, closed by
 * a separator line. CreaElementoPrenotazione creates a TemplatePrenotazione whose parentValues
 * holds the page, then calls LoadDataTemplate, which returns a new Grid on each call. Each child
 * binds to a property of the row's binding context. Colours, fonts and converters come from
 * Risorsa, which searches the page's resources before the application's, so every key used must
 * exist in one of the two.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using TeldeVex.Converters;
using TeldeVex.ViewModels;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class GestionePrenotazioni : ContentPage
    {
        /// <summary>
        /// Passing the page in parentValues lets resource keys defined on the page override
        /// application-wide ones; each call yields an independent Grid, so rows never share views.
        /// </summary>
        private object CreaElementoPrenotazione() => new TemplatePrenotazione { parentValues = new object[] { this } }.LoadDataTemplate();

        private sealed partial class TemplatePrenotazione
        {
            /// <summary>
            /// Searched in order by Risorsa, and the first match wins; when null, only application
            /// resources are consulted.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                // The fixed 40-unit column is subtracted first and the rest is split 1:2:2.5:5;
                // with 450 units of width, 410 remain over 10.5 stars, about 39 per star, giving
                // roughly 39, 78, 98 and 195 units. Rows 0 to 2 hold the content through row
                // spans, and row 3 holds the separator.
                var griglia = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    Margin = new Thickness(0, 0, 0, 0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(40, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                // The command is resolved by walking up to the nearest ancestor whose
                // BindingContext is a GestionePrenotazioniViewModel, while the parameter "."
                // passes the row's own item, so the view model learns which booking was tapped.
                var tocco = new TapGestureRecognizer();
                tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectItemCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(GestionePrenotazioniViewModel))));
                tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                griglia.GestureRecognizers.Add(tocco);

                // Both icons sit in column 0 over the same three rows; binding Locked directly
                // here and negated below means that, for a boolean value, exactly one is shown:
                // the lock when locked, the bin otherwise.
                var iconaBloccata = CreaIcona("resource://TeldeVex.Resources.lock.svg");
                iconaBloccata.SetBinding(VisualElement.IsVisibleProperty, new Binding("Locked"));
                griglia.Children.Add(iconaBloccata);

                var iconaElimina = CreaIcona("resource://TeldeVex.Resources.garbage.svg");
                iconaElimina.SetBinding(VisualElement.IsVisibleProperty, new Binding("Locked", converter: new NotBooleanConverter()));
                griglia.Children.Add(iconaElimina);

                var data = new StackLayout
                {
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRowSpan(data, 3);
                Grid.SetColumn(data, 1);

                // All three date labels bind the same DataOra value, each through a different
                // converter taken from resources, to show weekday, day and month stacked
                // vertically.
                var giornoSettimana = CreaEtichetta(new Thickness(5, 0, 2, 0), LayoutOptions.Start, LayoutOptions.End, NamedSize.Small);
                giornoSettimana.SetBinding(Label.TextProperty, new Binding("DataOra", converter: (IValueConverter)Risorsa("DateTimeOffsetToWeekDayString")));
                data.Children.Add(giornoSettimana);

                var giorno = CreaEtichetta(new Thickness(5, 0, 2, 0), LayoutOptions.Center, LayoutOptions.End, NamedSize.Medium);
                giorno.SetBinding(Label.TextProperty, new Binding("DataOra", converter: (IValueConverter)Risorsa("DateTimeOffsetToDayString")));
                data.Children.Add(giorno);

                var mese = CreaEtichetta(new Thickness(5, 0, 2, 0), LayoutOptions.Start, LayoutOptions.Start, NamedSize.Small);
                mese.SetBinding(Label.TextProperty, new Binding("DataOra", converter: (IValueConverter)Risorsa("DateTimeOffsetToMonthString")));
                data.Children.Add(mese);

                griglia.Children.Add(data);

                var ora = CreaEtichetta(new Thickness(0, 0, 0, 0), LayoutOptions.Center, LayoutOptions.Center, NamedSize.Large);
                ora.SetBinding(Label.TextProperty, new Binding("DataOra", converter: (IValueConverter)Risorsa("DateTimeOffsetToTimeString")));

                // The time label is wrapped in a transparent, unpadded, shadowless Frame, which is
                // centred vertically across the three content rows of column 2.
                var cornice = new Frame
                {
                    Margin = new Thickness(0, 0, 0, 0),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.Transparent,
                    HasShadow = false,
                    Content = ora
                };
                Grid.SetRowSpan(cornice, 3);
                Grid.SetColumn(cornice, 2);
                griglia.Children.Add(cornice);

                // Fills the 40-unit column with a 30x30 image; DownsampleToViewSize decodes it at
                // display size, and the tint uses the same ColoreIcone resource as the lock and
                // bin icons.
                var immagine = new SvgCachedImage
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    Margin = new Thickness(0, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DownsampleToViewSize = true
                };
                Grid.SetRowSpan(immagine, 3);
                Grid.SetColumn(immagine, 3);
                immagine.SetValue(IconTintColorEffect.TintColorProperty, (Color)Risorsa("ColoreIcone"));
                immagine.SetBinding(CachedImage.SourceProperty, new Binding("Immagine"));
                griglia.Children.Add(immagine);

                // Each detail label is capped at one line; only the location label also sets tail
                // truncation explicitly.
                var dettagli = new StackLayout();
                Grid.SetRowSpan(dettagli, 3);
                Grid.SetColumn(dettagli, 4);

                var prestazione = CreaEtichetta(new Thickness(0, 0, 0, 0), LayoutOptions.StartAndExpand, LayoutOptions.Center, NamedSize.Medium);
                prestazione.MaxLines = 1;
                prestazione.SetBinding(Label.TextProperty, new Binding("Prestazione"));
                dettagli.Children.Add(prestazione);

                var note = CreaEtichetta(new Thickness(0, 0, 0, 0), LayoutOptions.Start, LayoutOptions.Center, NamedSize.Small);
                note.MaxLines = 1;
                note.SetBinding(Label.TextProperty, new Binding("Note"));
                dettagli.Children.Add(note);

                var postazione = CreaEtichetta(new Thickness(0, 0, 0, 0), LayoutOptions.Start, LayoutOptions.Center, NamedSize.Small);
                postazione.LineBreakMode = LineBreakMode.TailTruncation;
                postazione.MaxLines = 1;
                postazione.SetBinding(Label.TextProperty, new Binding("Postazione"));
                dettagli.Children.Add(postazione);

                griglia.Children.Add(dettagli);

                // Placed in row 3 and spanning all five columns, so the half-unit line runs under
                // the whole row, with 10 units above it and 5 below.
                var separatore = new BoxView
                {
                    HeightRequest = 0.5,
                    Margin = new Thickness(0, 10, 0, 5),
                    BackgroundColor = (Color)Risorsa("ColoreBarraSeparazione")
                };
                Grid.SetRow(separatore, 3);
                Grid.SetColumnSpan(separatore, 5);
                griglia.Children.Add(separatore);

                return griglia;
            }

            private SvgCachedImage CreaIcona(string sorgente)
            {
                var icona = new SvgCachedImage
                {
                    WidthRequest = 20,
                    HeightRequest = 20,
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRowSpan(icona, 3);
                icona.SetValue(IconTintColorEffect.TintColorProperty, (Color)Risorsa("ColoreIcone"));
                icona.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(sorgente));
                return icona;
            }

            /// <summary>
            /// Gives every text label in the row the same font family, colour and named size, so
            /// callers only choose margin, alignment and size.
            /// </summary>
            private Label CreaEtichetta(Thickness margine, LayoutOptions orizzontale, LayoutOptions verticale, NamedSize dimensione)
            {
                return new Label
                {
                    Margin = margine,
                    HorizontalOptions = orizzontale,
                    VerticalOptions = verticale,
                    FontFamily = (OnPlatform<string>)Risorsa("HelveticaNeue"),
                    FontSize = Device.GetNamedSize(dimensione, typeof(Label)),
                    TextColor = (Color)Risorsa("ColoreTesto")
                };
            }

            /// <summary>
            /// Returns the first match among parentValues, skipping entries that are not
            /// VisualElements or that have no Resources dictionary, then falls back to the
            /// application's resources.
            /// </summary>
            private object Risorsa(string chiave)
            {
                if (parentValues != null)
                {
                    foreach (var genitore in parentValues)
                    {
                        if (genitore is VisualElement elemento && elemento.Resources != null && elemento.Resources.TryGetValue(chiave, out var valore))
                            return valore;
                    }
                }
                // Unlike TryGetValue above, the indexer throws KeyNotFoundException when the key
                // is missing here as well, so a missing key fails while the row is being built.
                return Application.Current.Resources[chiave];
            }
        }
    }
}
