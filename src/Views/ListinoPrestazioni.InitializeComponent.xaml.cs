/*
 * Builds the price-list page in code: a header with a back button and translated title, a
 * horizontal strip of sort options, a pull-to-refresh list of services, and a waiting animation
 * laid over the list rows. Every dynamic part binds by name to the auto-wired view model.
 * TrovaRisorsa resolves styles and colours. CaricaTemplatePrestazione builds each list row.
 */
using TeldeVex.Views;
using TeldeVex.Behaviors;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListinoPrestazioni : ContentPage
    {
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("DecimalToCurrency", new Converters.DecimalToCurrencyConverter());
            Resources.Add("DecimalToIntPart", new Converters.DecimalToIntPartConverter());
            Resources.Add("DecimalToDecimalPart", new Converters.DecimalToDecimalPartConverter());
            Resources.Add("NotEmptyStringToBool", ((IMarkupExtension)new Converters.NotEmptyStringToBoolConverter()).ProvideValue(null));

            BackgroundColor = (Color)TrovaRisorsa("Nero");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var griglia = new Grid
            {
                BackgroundColor = (Color)TrovaRisorsa("ColoreBgPagina")
            };
            griglia.Children.Add(new SvgCachedImage
            {
                Style = (Style)TrovaRisorsa("Sfumatura"),
                Margin = new Thickness(0, -1, 0, 0)
            });

            var contenuto = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var intestazione = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                }
            };

            var indietro = new Grid
            {
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            var comportamentoIndietro = new ViewTappedButtonBehavior();
            comportamentoIndietro.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            comportamentoIndietro.SetBinding(ViewTappedButtonBehavior.CommandProperty, "BackCommand");
            indietro.Behaviors.Add(comportamentoIndietro);

            var immagineIndietro = new SvgCachedImage
            {
                Style = (Style)TrovaRisorsa("Back")
            };
            immagineIndietro.SetValue(CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TeldeVex.Resources.back.svg"));
            indietro.Children.Add(immagineIndietro);
            intestazione.Children.Add(indietro);

            var titolo = new Label
            {
                Style = (Style)TrovaRisorsa("Titolo")
            };
            Grid.SetColumn(titolo, 1);
            titolo.SetBinding(Label.TextProperty, new Helpers.TranslateExtension { Text = "Listino" }.ProvideValue(null));
            intestazione.Children.Add(titolo);
            contenuto.Children.Add(intestazione);

            var scrollOrdinamenti = new ScrollView
            {
                HeightRequest = 50,
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = ScrollOrientation.Horizontal
            };
            Grid.SetRow(scrollOrdinamenti, 2);

            var listaOrdinamenti = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            listaOrdinamenti.SetBinding(BindableLayout.ItemsSourceProperty, "ListaOrdinamenti");
            BindableLayout.SetItemTemplate(listaOrdinamenti, new DataTemplate(new TemplateOrdinamento { parentValues = new object[] { listaOrdinamenti, scrollOrdinamenti, contenuto, griglia, this }, root = this }.LoadDataTemplate));
            scrollOrdinamenti.Content = listaOrdinamenti;
            contenuto.Children.Add(scrollOrdinamenti);

            var aggiornamento = new RefreshView
            {
                Margin = new Thickness(0, 10, 0, 0),
                RefreshColor = (Color)TrovaRisorsa("Giallo")
            };
            Grid.SetRow(aggiornamento, 3);
            aggiornamento.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            aggiornamento.SetBinding(RefreshView.CommandProperty, "RefreshCommand");

            var listaPrestazioni = new CollectionView
            {
                Margin = new Thickness(20, 20, 0, 0),
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CaricaTemplatePrestazione)
            };
            Grid.SetRow(listaPrestazioni, 2);
            listaPrestazioni.SetBinding(ItemsView.ItemsSourceProperty, "ListaDaVisualizzare");
            aggiornamento.Content = listaPrestazioni;
            contenuto.Children.Add(aggiornamento);

            var attesa = new Lottie.Forms.AnimationView
            {
                Style = (Style)TrovaRisorsa("Waiting"),
                WidthRequest = 250,
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(attesa, 2);
            Grid.SetRowSpan(attesa, 2);
            attesa.SetBinding(VisualElement.IsVisibleProperty, "IsWaiting");
            attesa.SetBinding(VisualElement.IsEnabledProperty, "IsWaiting");
            contenuto.Children.Add(attesa);

            griglia.Children.Add(contenuto);
            Content = griglia;
        }

        private object TrovaRisorsa(string chiave)
        {
            // Page-level keys win over application-wide ones; a key found in neither reaches the
            // application dictionary's indexer.
            if (Resources != null && Resources.TryGetValue(chiave, out var valore))
                return valore;
            return Application.Current.Resources[chiave];
        }

        /// <summary>
        /// Una riga del listino: icona, nome e durata, prezzo; toccarla apre il dettaglio della prestazione.
        /// </summary>
        private object CaricaTemplatePrestazione()
        {
            var riga = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var tocco = new TapGestureRecognizer();
            // The row's binding context is one service item, so the command comes from the nearest
            // ancestor whose binding context is a ListinoPrestazioniViewModel.
            tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectItemCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ViewModels.ListinoPrestazioniViewModel))));
            // "." passes the tapped item itself as the command parameter.
            tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            riga.GestureRecognizers.Add(tocco);

            var icona = new SvgCachedImage { WidthRequest = 40, HeightRequest = 40 };
            icona.SetBinding(CachedImage.SourceProperty, "Immagine");
            riga.Children.Add(icona);

            var testi = new StackLayout { Margin = new Thickness(10, 15, 0, 15) };
            Grid.SetColumn(testi, 1);
            var descrizione = new Label { FontFamily = (OnPlatform<string>)TrovaRisorsa("HelveticaNeue"), TextColor = (Color)TrovaRisorsa("ColoreTesto") };
            descrizione.SetBinding(Label.TextProperty, "Descrizione");
            // Font and colour are copied from descrizione, so both labels follow the same
            // resources.
            var durata = new Label { FontFamily = descrizione.FontFamily, TextColor = descrizione.TextColor, FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)) };
            // For example, NMinuti 30 shows "30 min.".
            durata.SetBinding(Label.TextProperty, "NMinuti", stringFormat: "{0} min.");
            testi.Children.Add(descrizione);
            testi.Children.Add(durata);
            riga.Children.Add(testi);

            var prezzo = new Label { FontFamily = descrizione.FontFamily, TextColor = (Color)TrovaRisorsa("Giallo"), VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 0, 20, 0) };
            Grid.SetColumn(prezzo, 2);
            // For example, Prezzo 12.5 shows "12.50 €".
            prezzo.SetBinding(Label.TextProperty, "Prezzo", stringFormat: "{0:0.00} €");
            riga.Children.Add(prezzo);
            return riga;
        }
    }
}
