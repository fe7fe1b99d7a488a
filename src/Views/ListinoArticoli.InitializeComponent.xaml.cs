/*
 * Builds the article list page in code: a header with back button, title and cart badge, a search
 * row with sale-filter icons, a refreshable article list, an empty-list panel and a waiting
 * animation, all in one four-row grid. Visibility and commands bind by name to the autowired view
 * model, and paired controls such as the empty and full cart icons swap through
 * NotBooleanConverter.
 */
using System.Linq;
using FFImageLoading.Svg.Forms;
using TeldeVex.Behaviors;
using TeldeVex.Converters;
using TeldeVex.CustomControls;
using TeldeVex.Helpers;
using Lottie.Forms;
using Prism.Behaviors;
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    /// <summary>
    /// Pagina che permette di controllare il listino degli articoli
    /// E che può andare nella pagina del singolo articolo oppure nel carrello
    /// </summary>
    public partial class ListinoArticoli : ContentPage
    {
        /// <summary>
        /// Resources is assigned first because Risorsa checks page resources before application
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "DecimalToCurrency", new DecimalToCurrencyConverter() },
                { "DecimalToIntPart", new DecimalToIntPartConverter() },
                { "DecimalToDecimalPart", new DecimalToDecimalPartConverter() },
                { "NotEmptyStringToBool", new NotEmptyStringToBoolConverter() }
            };

            BackgroundColor = Risorsa<Color>("Nero");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            // Intestazione: indietro, titolo e carrello
            var indietro = new SvgCachedImage { Style = Risorsa<Style>("Back") };
            indietro.Behaviors.Add(ComportamentoTocco("BackCommand"));

            var titolo = new Label { Style = Risorsa<Style>("Titolo") };
            Grid.SetColumn(titolo, 1);
            titolo.SetBinding(Label.TextProperty, new TranslateExtension { Text = "Articoli" }.ProvideValue(null));

            var numeroRighe = new Label
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = Risorsa<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = Risorsa<Color>("Giallo")
            };
            numeroRighe.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleNRighe");
            numeroRighe.SetBinding(Label.TextProperty, "NRigheCarrello");

            var carrelloVuoto = Icona("resource://TeldeVex.Resources.carrellovuoto.svg", 20, LayoutOptions.Start, "CarrelloCommand");
            Grid.SetRow(carrelloVuoto, 1);
            carrelloVuoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleNRighe", converter: new NotBooleanConverter()));

            var carrelloPieno = Icona("resource://TeldeVex.Resources.carrellopieno.svg", 20, LayoutOptions.Start, "CarrelloCommand");
            Grid.SetRow(carrelloPieno, 1);
            carrelloPieno.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleNRighe");

            var carrello = new Grid
            {
                RowSpacing = 0,
                Margin = new Thickness(0, 20, 0, 20),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { numeroRighe, carrelloVuoto, carrelloPieno }
            };
            carrello.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleCarrello");

            var contenitoreCarrello = new Grid { Children = { carrello } };
            Grid.SetColumn(contenitoreCarrello, 2);

            var intestazione = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                },
                Children = { indietro, titolo, contenitoreCarrello }
            };

            // Ricerca e filtro articoli in offerta
            var barraRicerca = new SearchBarWithoutBorders { Style = Risorsa<Style>("BarraDiRicerca") };
            barraRicerca.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleSearchBarForiOS", converter: new NotBooleanConverter()));
            barraRicerca.SetBinding(SearchBar.TextProperty, "TestoRicerca");
            barraRicerca.Behaviors.Add(ComportamentoFiltro());

            var barraRicercaiOS = new SearchBarWithoutBorders
            {
                Style = Risorsa<Style>("BarraDiRicerca"),
                BackgroundColor = Color.Transparent,
                PlaceholderColor = Color.FromRgb(155, 157, 157),
                TextColor = Color.FromRgb(154, 156, 156)
            };
            barraRicercaiOS.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleSearchBarForiOS");
            barraRicercaiOS.SetBinding(SearchBar.TextProperty, "TestoRicerca");
            barraRicercaiOS.Behaviors.Add(ComportamentoFiltro());

            var offertaBianca = Icona("resource://TeldeVex.Resources.onsalewhite.svg", 40, LayoutOptions.Center, "OnSaleCommand");
            Grid.SetColumn(offertaBianca, 1);
            offertaBianca.SetBinding(VisualElement.IsVisibleProperty, "OnSaleIsVisible");

            var offertaGialla = Icona("resource://TeldeVex.Resources.onsaleyellow.svg", 40, LayoutOptions.Center, "OnSaleCommand");
            Grid.SetColumn(offertaGialla, 1);
            offertaGialla.SetBinding(VisualElement.IsVisibleProperty, new Binding("OnSaleIsVisible", converter: new NotBooleanConverter()));

            var ricerca = new Grid
            {
                ColumnSpacing = 10,
                Margin = new Thickness(20),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 40 }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                Children = { barraRicerca, barraRicercaiOS, offertaBianca, offertaGialla }
            };
            Grid.SetRow(ricerca, 2);

            // Elenco degli articoli
            var elenco = new CollectionView
            {
                Margin = new Thickness(0),
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CreateArticoloTemplate)
            };
            elenco.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsEmptyList", converter: new NotBooleanConverter()));
            elenco.SetBinding(ItemsView.ItemsSourceProperty, "ListaDaVisualizzare");

            var aggiornamento = new RefreshView
            {
                Margin = new Thickness(25, 20, 20, 0),
                RefreshColor = Risorsa<Color>("Giallo"),
                Content = elenco
            };
            Grid.SetRow(aggiornamento, 3);
            aggiornamento.SetBinding(RefreshView.IsRefreshingProperty, "IsRefreshing");
            aggiornamento.SetBinding(RefreshView.CommandProperty, "RefreshCommand");

            // Lista vuota
            var nessunArticolo = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = Risorsa<string>("BodyFontFamily"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Risorsa<Color>("Giallo"),
                Text = "Nessun Articolo"
            };

            var animazioneVuota = new AnimationView { Style = Risorsa<Style>("Waiting") };
            animazioneVuota.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyList");
            animazioneVuota.SetValue(AnimationView.AnimationProperty, "empty.json");
            animazioneVuota.SetBinding(VisualElement.IsEnabledProperty, "IsEmptyList");

            var listaVuota = new StackLayout { Children = { nessunArticolo, animazioneVuota } };
            Grid.SetRow(listaVuota, 3);
            listaVuota.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyList");
            var trascinaGiu = new SwipeGestureRecognizer { Direction = SwipeDirection.Down };
            trascinaGiu.SetBinding(SwipeGestureRecognizer.CommandProperty, "RefreshCommand");
            listaVuota.GestureRecognizers.Add(trascinaGiu);

            // Attesa
            var attesa = new AnimationView
            {
                Style = Risorsa<Style>("Waiting"),
                WidthRequest = 250,
                HeightRequest = 250,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(attesa, 2);
            Grid.SetRowSpan(attesa, 2);
            attesa.SetBinding(VisualElement.IsVisibleProperty, "IsWaiting");
            attesa.SetBinding(VisualElement.IsEnabledProperty, "IsWaiting");

            var contenuto = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                },
                Children = { intestazione, ricerca, aggiornamento, listaVuota, attesa }
            };
            var trascinaDestra = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            trascinaDestra.SetBinding(SwipeGestureRecognizer.CommandProperty, "BackCommand");
            contenuto.GestureRecognizers.Add(trascinaDestra);

            Content = new Grid
            {
                BackgroundColor = Risorsa<Color>("ColoreBgPagina"),
                Children =
                {
                    new SvgCachedImage { Style = Risorsa<Style>("Sfumatura") },
                    contenuto
                }
            };
        }

        private T Risorsa<T>(string chiave)
        {
            if (!Resources.TryGetValue(chiave, out object valore))
                Application.Current.Resources.TryGetValue(chiave, out valore);
            if (valore is T risultato)
                return risultato;
            // When the stored value is not a T, an implicit conversion operator on the value's
            // type that returns T is looked up and invoked.
            var conversione = valore?.GetType().GetMethods().FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == typeof(T));
            return (T)conversione?.Invoke(null, new[] { valore });
        }

        private static SvgCachedImage Icona(string sorgente, double lato, LayoutOptions verticale, string comando)
        {
            var icona = new SvgCachedImage
            {
                WidthRequest = lato,
                HeightRequest = lato,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = verticale,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(sorgente)
            };
            // Tapping scales the icon and runs the command named by comando on the bound view
            // model.
            icona.Behaviors.Add(ComportamentoTocco(comando));
            return icona;
        }

        private static ViewTappedButtonBehavior ComportamentoTocco(string comando)
        {
            var comportamento = new ViewTappedButtonBehavior();
            comportamento.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            comportamento.SetBinding(ViewTappedButtonBehavior.CommandProperty, comando);
            return comportamento;
        }

        private static EventToCommandBehavior ComportamentoFiltro()
        {
            // FiltroCommand fires on every text change, not only when a search is submitted.
            var comportamento = new EventToCommandBehavior { EventName = "TextChanged" };
            comportamento.SetBinding(EventToCommandBehavior.CommandProperty, "FiltroCommand");
            return comportamento;
        }
    }
}
