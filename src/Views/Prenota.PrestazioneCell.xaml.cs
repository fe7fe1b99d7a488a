/*
 * Builds, in code, the row shown for one service item in the booking page's list. The row is a
 * four-column grid whose children bind to properties of the row's binding context. The item's
 * Attivo flag switches between paired white-tinted and gold visuals. NMinuti, Prezzo and PrezzoMax
 * hide the duration and price parts when their converter yields false. Tapping the row passes the
 * item to SelectItemCommand on the nearest ancestor PrenotaViewModel. LoadSvg, Translate and
 * FindStringResource supply the icons, the localized text bindings and the font family for the
 * cell.
 */
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using TeldeVex.Converters;
using TeldeVex.Helpers;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class Prenota : ContentPage
    {
        /// <summary>
        /// Each call returns a new grid with no binding context of its own, so every path below
        /// resolves against the item the hosting list assigns. The columns hold, in order: 5 units
        /// for the active dot, 50 for the image, the remaining width for the description, and an
        /// auto-sized price column.
        /// </summary>
        private Grid CreatePrestazioneCell()
        {
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5) },
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };

            var tap = new TapGestureRecognizer();
            // The cell's own context is the item, so the command is found on the first ancestor
            // whose BindingContext is a PrenotaViewModel.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("SelectItemCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PrenotaViewModel))));
            // The "." path binds the parameter to the whole binding context, so the command
            // receives the item object itself rather than one of its properties.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
            grid.GestureRecognizers.Add(tap);

            // No column is set, so the dot stays in column 0; it appears only while Attivo is
            // true.
            var activeDot = new Xamarin.Forms.Shapes.Ellipse
            {
                WidthRequest = 5,
                HeightRequest = 5,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Fill = new SolidColorBrush(Color.FromHex("#C19556"))
            };
            activeDot.SetBinding(IsVisibleProperty, "Attivo");
            grid.Children.Add(activeDot);

            // This icon is also in column 0, pinned to the top with a 10-unit top margin, and
            // appears when Pacchetto is true.
            var packageIcon = new SvgCachedImage
            {
                WidthRequest = 10,
                HeightRequest = 10,
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = LoadSvg("resource://TeldeVex.Resources.package.svg")
            };
            packageIcon.SetBinding(IsVisibleProperty, "Pacchetto");
            grid.Children.Add(packageIcon);

            // This image and activeImage share column 1 and the same Immagine source. This one
            // binds Attivo through NotBooleanConverter, while activeImage binds it directly.
            var inactiveImage = new SvgCachedImage
            {
                WidthRequest = 55,
                HeightRequest = 55,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(inactiveImage, 1);
            inactiveImage.SetBinding(IsVisibleProperty, new Binding("Attivo", converter: new NotBooleanConverter()));
            inactiveImage.SetBinding(SvgCachedImage.SourceProperty, "Immagine");
            // With EnableSolidColor set, the SVG is recoloured to a flat white, so its own fills
            // do not show.
            inactiveImage.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = "#FFFFFF" });
            grid.Children.Add(inactiveImage);

            var activeImage = new SvgCachedImage
            {
                WidthRequest = 55,
                HeightRequest = 55,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(activeImage, 1);
            activeImage.SetBinding(IsVisibleProperty, "Attivo");
            activeImage.SetBinding(SvgCachedImage.SourceProperty, "Immagine");
            activeImage.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = "#C19556" });
            grid.Children.Add(activeImage);

            var descriptionStack = new StackLayout
            {
                Margin = new Thickness(0, 15, 0, 15),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(descriptionStack, 2);

            // Two lines with tail truncation keep a long description from making the row taller.
            // The font family may be null, which leaves the default font.
            var descriptionLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.End,
                FontFamily = FindStringResource("HelveticaNeue"),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2
            };
            descriptionLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            descriptionLabel.SetBinding(Label.TextProperty, "Descrizione");
            descriptionStack.Children.Add(descriptionLabel);

            var durationStack = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // The whole duration row hides or shows from NMinuti through
            // MoreThanZeroToBoolConverter, so the icon and the label switch together.
            durationStack.SetBinding(IsVisibleProperty, new Binding("NMinuti", converter: new MoreThanZeroToBoolConverter()));

            var clockIcon = new SvgCachedImage
            {
                WidthRequest = 10,
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                Source = LoadSvg("resource://TeldeVex.Resources.clock.svg")
            };
            // The clock icons repeat the white/gold pairing: the white one is tinted, while the
            // gold one is drawn from its own SVG without a tint.
            clockIcon.SetBinding(IsVisibleProperty, new Binding("Attivo", converter: new NotBooleanConverter()));
            clockIcon.Transformations.Add(new TintTransformation { EnableSolidColor = true, HexColor = "#FFFFFF" });
            durationStack.Children.Add(clockIcon);

            var clockGoldIcon = new SvgCachedImage
            {
                WidthRequest = 10,
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                Source = LoadSvg("resource://TeldeVex.Resources.clockgold.svg")
            };
            clockGoldIcon.SetBinding(IsVisibleProperty, "Attivo");
            durationStack.Children.Add(clockGoldIcon);

            var durationLabel = new Label
            {
                VerticalTextAlignment = TextAlignment.Start,
                FontFamily = FindStringResource("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label))
            };
            durationLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            // The string format turns an NMinuti of 30 into "30 min.".
            durationLabel.SetBinding(Label.TextProperty, "NMinuti", stringFormat: "{0} min.");
            durationStack.Children.Add(durationLabel);

            descriptionStack.Children.Add(durationStack);
            grid.Children.Add(descriptionStack);

            // The children read left to right as "from", Prezzo, "to", PrezzoMax and the euro
            // text. With PrezzoMax above zero, all five show as a range. Otherwise the three
            // PrezzoMax-bound labels hide, leaving only the price and the euro text.
            var priceStack = new StackLayout
            {
                Spacing = 5,
                Margin = new Thickness(0, 15, 0, 15),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(priceStack, 3);
            // When Prezzo's converter yields false, the whole stack hides, including any range
            // parts bound to PrezzoMax.
            priceStack.SetBinding(IsVisibleProperty, new Binding("Prezzo", converter: new MoreThanZeroToBoolConverter()));

            var fromLabel = new Label
            {
                FontFamily = FindStringResource("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            fromLabel.SetBinding(IsVisibleProperty, new Binding("PrezzoMax", converter: new MoreThanZeroToBoolConverter()));
            fromLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            // Translate yields a binding rather than a string, so the localized text is applied
            // with SetBinding.
            fromLabel.SetBinding(Label.TextProperty, Translate("Da"));
            priceStack.Children.Add(fromLabel);

            var priceLabel = new Label
            {
                FontFamily = FindStringResource("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            priceLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            priceLabel.SetBinding(Label.TextProperty, "Prezzo");
            priceStack.Children.Add(priceLabel);

            var toLabel = new Label
            {
                FontFamily = FindStringResource("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            toLabel.SetBinding(IsVisibleProperty, new Binding("PrezzoMax", converter: new MoreThanZeroToBoolConverter()));
            toLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            toLabel.SetBinding(Label.TextProperty, Translate("A"));
            priceStack.Children.Add(toLabel);

            var maxPriceLabel = new Label
            {
                FontFamily = FindStringResource("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            maxPriceLabel.SetBinding(IsVisibleProperty, new Binding("PrezzoMax", converter: new MoreThanZeroToBoolConverter()));
            maxPriceLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            maxPriceLabel.SetBinding(Label.TextProperty, "PrezzoMax");
            priceStack.Children.Add(maxPriceLabel);

            var euroLabel = new Label
            {
                FontFamily = FindStringResource("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            euroLabel.SetBinding(Label.TextColorProperty, "ColoreTesto");
            euroLabel.SetBinding(Label.TextProperty, Translate("SimboloEuro"));
            priceStack.Children.Add(euroLabel);

            grid.Children.Add(priceStack);

            return grid;
        }

        private static ImageSource LoadSvg(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        private static BindingBase Translate(string key)
        {
            // The extension is used outside XAML: ProvideValue is called with a null service
            // provider, and its result is returned as the binding for a label's text.
            return new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Looks for a font name first in the page's resources and then in the application's, and
        /// returns null when neither has the key, leaving the label on its default font. A theme font
        /// is an OnPlatform<string>, read through its conversion to string.
        /// </summary>
        private string FindStringResource(string key)
        {
            // The page's dictionary is checked first, so a page-level key with the same name takes
            // precedence over the application's.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as OnPlatform<string> ?? (string)value;
            // The null-conditional guards the case where Application.Current is not set, and that
            // case falls through to null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as OnPlatform<string> ?? (string)value;
            return null;
        }
    }
}
