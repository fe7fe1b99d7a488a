/*
 * Builds in code a page bound to an autowired view model, showing price, minutes only when above
 * zero, and a photo carousel.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using TeldeVex.Behaviors;
using TeldeVex.Converters;
using TeldeVex.Helpers;
using Prism.Mvvm;
using Syncfusion.SfCalendar.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DettaglioPrestazione : ContentPage
    {
        public DettaglioPrestazione()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates and names the indicator first, because the carousel below links to it.
        /// </summary>
        private void InitializeComponent()
        {
            object Risorsa(string chiave) => Application.Current.Resources[chiave];
            BindingBase Traduci(string testo) => new TranslateExtension { Text = testo }.ProvideValue(null);
            double dimensioneMedia = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            double dimensionePiccola = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            indicatorView = new IndicatorView();
            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("indicatorView", indicatorView);
            if (indicatorView.StyleId == null)
                indicatorView.StyleId = "indicatorView";

            // Pagina
            Resources = new ResourceDictionary
            {
                { "DecimalToCurrency", new DecimalToCurrencyConverter() },
                { "DecimalToIntPart", new DecimalToIntPartConverter() },
                { "DecimalToDecimalPart", new DecimalToDecimalPartConverter() }
            };
            SetValue(VisualElement.BackgroundColorProperty, Risorsa("Nero"));
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            SetValue(ViewModelLocator.AutowireViewModelProperty, (bool?)true);
            SetValue(NavigationPage.HasNavigationBarProperty, false);

            // Griglia radice
            var radiceGrid = new Grid { Margin = new Thickness(0, -1, 0, 0) };
            radiceGrid.SetValue(VisualElement.BackgroundColorProperty, Risorsa("ColoreBgPagina"));

            var sfumatura = new SvgCachedImage { Margin = new Thickness(0, -1, 0, 0) };
            sfumatura.SetValue(VisualElement.StyleProperty, Risorsa("Sfumatura"));
            radiceGrid.Children.Add(sfumatura);

            var paginaGrid = new Grid
            {
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = new GridLength(100) },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            // Intestazione
            var intestazioneGrid = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) }
                }
            };

            var indietroGrid = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            var indietroBehavior = new ViewTappedButtonBehavior();
            indietroBehavior.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, TeldeVex.Behaviors.AnimationType.Scale);
            indietroBehavior.SetBinding(ViewTappedButtonBehavior.CommandProperty, "BackCommand");
            indietroGrid.Behaviors.Add(indietroBehavior);

            var back = new SvgCachedImage();
            back.SetValue(VisualElement.StyleProperty, Risorsa("Back"));
            indietroGrid.Children.Add(back);
            intestazioneGrid.Children.Add(indietroGrid);

            var titoloPaginaLbl = new Label();
            Grid.SetColumn(titoloPaginaLbl, 1);
            titoloPaginaLbl.SetValue(VisualElement.StyleProperty, Risorsa("Titolo"));
            titoloPaginaLbl.SetBinding(Label.TextProperty, Traduci("Prestazione"));
            intestazioneGrid.Children.Add(titoloPaginaLbl);
            paginaGrid.Children.Add(intestazioneGrid);

            // Contenuto
            var contenutoScroll = new ScrollView
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(contenutoScroll, 1);

            var contenutoGrid = new Grid
            {
                RowSpacing = 5,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var foto = new SvgCachedImage
            {
                WidthRequest = 100,
                HeightRequest = 100,
                Margin = new Thickness(0, 30, 0, 0),
                HorizontalOptions = LayoutOptions.Center
            };
            foto.SetValue(IconTintColorEffect.TintColorProperty, Risorsa("ColoreIcone"));
            foto.SetBinding(CachedImage.SourceProperty, "Immagine");
            contenutoGrid.Children.Add(foto);

            var titolo = new Label
            {
                Margin = new Thickness(0, 15, 0, 15),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = dimensioneMedia
            };
            Grid.SetRow(titolo, 1);
            titolo.SetValue(Label.FontFamilyProperty, Risorsa("HelveticaNeue"));
            titolo.SetValue(Label.TextColorProperty, Risorsa("ColoreTesto"));
            titolo.SetBinding(Label.TextProperty, "Descrizione");
            contenutoGrid.Children.Add(titolo);

            // Prezzo
            var prezzo = new StackLayout
            {
                Spacing = 0,
                Margin = new Thickness(0, 0, 3, 15),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(prezzo, 2);

            var prezzoLbl = new Label { FontSize = dimensioneMedia };
            prezzoLbl.SetValue(Label.FontFamilyProperty, Risorsa("HelveticaNeue"));
            prezzoLbl.SetValue(Label.TextColorProperty, Risorsa("ColoreTesto"));
            prezzoLbl.SetBinding(Label.TextProperty, "Prezzo");
            prezzo.Children.Add(prezzoLbl);

            var simboloEuroLbl = new Label { FontSize = dimensioneMedia };
            simboloEuroLbl.SetValue(Label.FontFamilyProperty, Risorsa("HelveticaNeue"));
            simboloEuroLbl.SetValue(Label.TextColorProperty, Risorsa("ColoreTesto"));
            simboloEuroLbl.SetBinding(Label.TextProperty, Traduci("SimboloEuro"));
            prezzo.Children.Add(simboloEuroLbl);
            contenutoGrid.Children.Add(prezzo);

            // Durata del trattamento
            var trattamento = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 15),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(trattamento, 3);
            trattamento.SetBinding(VisualElement.IsVisibleProperty, new Binding("NMinuti")
            {
                Converter = (IValueConverter)((IMarkupExtension)new MoreThanZeroToBoolConverter()).ProvideValue(null)
            });

            var minutiLbl = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                FontSize = dimensioneMedia
            };
            minutiLbl.SetValue(Label.FontFamilyProperty, Risorsa("HelveticaNeue"));
            minutiLbl.SetValue(Label.TextColorProperty, Risorsa("ColoreTesto"));
            minutiLbl.SetBinding(Label.TextProperty, "NMinuti");
            trattamento.Children.Add(minutiLbl);

            var minutiAcronimoLbl = new Label
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = dimensioneMedia
            };
            minutiAcronimoLbl.SetValue(Label.FontFamilyProperty, Risorsa("HelveticaNeue"));
            minutiAcronimoLbl.SetValue(Label.TextColorProperty, Risorsa("ColoreTesto"));
            minutiAcronimoLbl.SetBinding(Label.TextProperty, Traduci("MinutiBreve"));
            trattamento.Children.Add(minutiAcronimoLbl);
            contenutoGrid.Children.Add(trattamento);

            // Descrizione
            var descrizioneFotoLbl = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = dimensionePiccola
            };
            Grid.SetRow(descrizioneFotoLbl, 4);
            descrizioneFotoLbl.SetValue(Label.FontFamilyProperty, Risorsa("HelveticaNeue"));
            descrizioneFotoLbl.SetValue(Label.TextColorProperty, Risorsa("ColoreTesto"));
            descrizioneFotoLbl.SetBinding(Label.TextProperty, "DescrizioneLunga");
            contenutoGrid.Children.Add(descrizioneFotoLbl);

            // Galleria foto
            var fotoLayout = new StackLayout { IsVisible = true };
            Grid.SetRow(fotoLayout, 5);

            var carousel = new CarouselView
            {
                HeightRequest = 400,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                IndicatorView = indicatorView,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 1,
                    SnapPointsAlignment = SnapPointsAlignment.Center,
                    SnapPointsType = SnapPointsType.MandatorySingle
                }
            };
            carousel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleListaFoto");
            carousel.SetBinding(ItemsView.ItemsSourceProperty, "ListaFoto");

            var fotoDataTemplate = new FotoDataTemplate();
            var dataTemplate = new DataTemplate(fotoDataTemplate.LoadDataTemplate);
            fotoDataTemplate.parentValues = new object[] { dataTemplate, carousel, fotoLayout, contenutoGrid, contenutoScroll, paginaGrid, radiceGrid, this };
            fotoDataTemplate.root = this;
            carousel.ItemTemplate = dataTemplate;
            fotoLayout.Children.Add(carousel);

            Grid.SetRow(indicatorView, 6);
            indicatorView.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleListaFoto");
            indicatorView.Margin = new Thickness(0, 10, 0, 10);
            indicatorView.HorizontalOptions = LayoutOptions.FillAndExpand;
            indicatorView.HideSingle = true;
            indicatorView.SetValue(IndicatorView.IndicatorColorProperty, Risorsa("GrigioChiaro"));
            indicatorView.IndicatorSize = 10;
            indicatorView.IndicatorsShape = IndicatorShape.Circle;
            indicatorView.SetValue(IndicatorView.SelectedIndicatorColorProperty, Risorsa("Giallo"));
            fotoLayout.Children.Add(indicatorView);
            contenutoGrid.Children.Add(fotoLayout);

            contenutoScroll.Content = contenutoGrid;
            paginaGrid.Children.Add(contenutoScroll);
            radiceGrid.Children.Add(paginaGrid);

            Content = radiceGrid;
        }
    }
}
