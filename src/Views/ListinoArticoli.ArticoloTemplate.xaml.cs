/*
 * Builds in code the row view for one article in the price list page. The row is a grid of three
 * columns by two rows: an image with a loading indicator, a description with an on-sale badge, and
 * a price column. Resources are read through FindResource, which prefers the page's own dictionary
 * over the application's. Tapping the row sends the row's own item to the page view model's
 * SelectItemCommand. The offer price and struck-through rows are visible when the item's InOfferta
 * is true, and the normal price row is bound to the same flag through NotBooleanConverter.
 */
namespace TeldeVex.Views
{
    using FFImageLoading.Svg.Forms;
    using TeldeVex.Converters;
    using TeldeVex.Models;
    using TeldeVex.ViewModels;
    using Prism.Navigation;
    using Xamarin.Forms;
    using Xamarin.Forms.PancakeView;
    using Xamarin.Forms.Xaml;

    public partial class ListinoArticoli : ContentPage
    {
        /// <summary>
        /// Page-level resources take precedence over application ones. A key missing from both hits
        /// the application ResourceDictionary indexer, which throws KeyNotFoundException instead of
        /// returning null.
        /// </summary>
        private object FindResource(string key)
        {
            // Resources is checked for null before TryGetValue, so a page with no dictionary goes
            // straight to the application lookup.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Every price label shares the same font family and differs only in size and colour. The
        /// colour resource must hold a Color, because the unboxing cast throws on any other type.
        /// </summary>
        private Label CreatePriceLabel(NamedSize size, string colorKey)
        {
            return new Label
            {
                FontFamily = Risorsa<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(size, typeof(Label)),
                TextColor = (Color)FindResource(colorKey)
            };
        }

        /// <summary>
        /// Each call builds a new view tree. Bindings without an explicit source resolve against
        /// the BindingContext the row inherits, so property names such as Immagine and
        /// PrezzoVendita refer to the article item.
        /// </summary>
        private View CreateArticoloTemplate()
        {
            // The columns hold the image (85), the description (remaining width) and the prices
            // (100). Row 0 (80 high) holds the content, and row 1 (20 high) holds only the
            // separator.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 85 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 100 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 80 },
                    new RowDefinition { Height = 20 }
                }
            };

            var tap = new TapGestureRecognizer();
            // FindAncestorBindingContext walks up the tree to the first ancestor whose
            // BindingContext is a ListinoArticoliViewModel, so the command comes from the page.
            // The parameter "." is the row's own item.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("SelectItemCommand",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ListinoArticoliViewModel))));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            grid.GestureRecognizers.Add(tap);

            // No row or column is set, so the box fills cell (0,0) behind the image. Only its
            // top-left corner is rounded, with a radius of 20.
            var box = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("ColoreBoxArticolo"),
                CornerRadius = new CornerRadius(20, 0, 0, 0)
            };
            grid.Children.Add(box);

            var indicator = new ActivityIndicator
            {
                WidthRequest = 10,
                HeightRequest = 10,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.FromHex("#C19556")
            };
            // IsRunning follows a property of each item, so every row controls its own spinner.
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsVisibleActivityIndicator");
            grid.Children.Add(indicator);

            var image = new Image
            {
                WidthRequest = 65,
                HeightRequest = 65,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            image.SetBinding(Image.SourceProperty, "Immagine");

            // This frame is added after the box and the indicator, so it is drawn on top of them
            // in the same cell.
            var imageFrame = new PancakeView
            {
                WidthRequest = 65,
                HeightRequest = 65,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = image
            };
            grid.Children.Add(imageFrame);

            var descrizioneGrid = new Grid
            {
                Margin = new Thickness(5, 0, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetColumn(descrizioneGrid, 1);

            // Long descriptions stop at two lines and end with an ellipsis, which keeps the text
            // within the fixed 80-unit row.
            var descrizione = new Label
            {
                FontAttributes = FontAttributes.None,
                FontFamily = Risorsa<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 2,
                TextColor = (Color)FindResource("ColoreTesto")
            };
            descrizione.SetBinding(Label.TextProperty, "Descrizione");
            descrizioneGrid.Children.Add(descrizione);

            // The SVG source is converted from the embedded-resource string on every call, so each
            // row gets its own ImageSource.
            var offerta = new SvgCachedImage
            {
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                DownsampleToViewSize = true,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TeldeVex.Resources.onsaleyellow.svg")
            };
            // The badge sits in the Auto-height second row of the inner grid, below the
            // description. When it is hidden, that row takes no space.
            Grid.SetRow(offerta, 1);
            offerta.SetBinding(VisualElement.IsVisibleProperty, "InOfferta");
            descrizioneGrid.Children.Add(offerta);
            grid.Children.Add(descrizioneGrid);

            var prezzi = new StackLayout
            {
                Spacing = 5,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetColumn(prezzi, 2);

            var prezzoNormale = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            // This is the only price group tied to InOfferta through a converter. The two groups
            // below it bind the flag directly.
            prezzoNormale.SetBinding(VisualElement.IsVisibleProperty, new Binding("InOfferta", converter: new NotBooleanConverter()));
            var prezzoVendita = CreatePriceLabel(NamedSize.Medium, "Giallo");
            // No format string is used here, so the normal price shows PrezzoVendita's default
            // text. The struck-through copy below is formatted differently.
            prezzoVendita.SetBinding(Label.TextProperty, "PrezzoVendita");
            prezzoNormale.Children.Add(prezzoVendita);
            var euroNormale = CreatePriceLabel(NamedSize.Medium, "Giallo");
            // The currency sign is a separate label with a leading space, so it keeps the same
            // font whatever the bound price text is.
            euroNormale.Text = " €";
            prezzoNormale.Children.Add(euroNormale);
            prezzi.Children.Add(prezzoNormale);

            var prezzoOfferta = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            prezzoOfferta.SetBinding(VisualElement.IsVisibleProperty, "InOfferta");
            var prezzoInOfferta = CreatePriceLabel(NamedSize.Medium, "Giallo");
            prezzoInOfferta.SetBinding(Label.TextProperty, "PrezzoVenditaInOfferta");
            prezzoOfferta.Children.Add(prezzoInOfferta);
            var euroOfferta = CreatePriceLabel(NamedSize.Medium, "Giallo");
            euroOfferta.Text = " €";
            prezzoOfferta.Children.Add(euroOfferta);
            prezzi.Children.Add(prezzoOfferta);

            var prezzoBarrato = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            prezzoBarrato.SetBinding(VisualElement.IsVisibleProperty, "InOfferta");
            // The original price is drawn Micro-sized and struck through, in its own colour, under
            // the offer price.
            var prezzoOriginale = CreatePriceLabel(NamedSize.Micro, "ColoreTestoStrikethrough");
            prezzoOriginale.TextDecorations = TextDecorations.Strikethrough;
            // The format "{0:##0.00}" always writes two decimals and at least one integer digit,
            // using the current culture's separator. For example, 5 becomes "5.00" and 1234.5
            // becomes "1234.50".
            prezzoOriginale.SetBinding(Label.TextProperty, new Binding("PrezzoVendita", stringFormat: "{0:##0.00}"));
            prezzoBarrato.Children.Add(prezzoOriginale);
            var euroBarrato = CreatePriceLabel(NamedSize.Micro, "ColoreTestoStrikethrough");
            euroBarrato.Text = " €";
            prezzoBarrato.Children.Add(euroBarrato);
            prezzi.Children.Add(prezzoBarrato);

            grid.Children.Add(prezzi);

            // The empty grid occupies row 1 across all three columns, so the 20-unit row below the
            // content is filled.
            var separatore = new Grid();
            Grid.SetRow(separatore, 1);
            Grid.SetColumnSpan(separatore, 3);
            grid.Children.Add(separatore);

            // The caller receives the outer grid, with the tap recognizer attached to the whole
            // row.
            return grid;
        }
    }
}
