/*
 * Builds the booking-time page entirely in code: a header with back tap, title, connection dot and
 * timer, a steps strip, time-band and slot chip lists, an empty-state animation, three action
 * buttons and a waiting overlay. Changing parts bind by property name to the view model Prism's
 * locator autowires as BindingContext. Static helpers supply resources, translated bindings, tap
 * behaviors and bordered buttons.
 */
using System;
using System.Linq;

using FFImageLoading.Svg.Forms;
using TeldeVex.Behaviors;
using TeldeVex.Converters;
using TeldeVex.Helpers;
using Lottie.Forms;
using Prism.Mvvm;
using Syncfusion.XForms.Border;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrenotaOra : ContentPage
    {
        public PrenotaOra()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The list and the empty state share row 2 and are switched by IsVisibleList and
        /// IsEmptyList; the waiting animation spans all six rows and is added last so it draws over
        /// everything.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Risorsa<Color>("Nero");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            // Intestazione: indietro, titolo, stato connessione e timer
            var indietro = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            indietro.Behaviors.Add(CreaComportamentoTap("BackCommand"));
            indietro.Children.Add(new SvgCachedImage
            {
                Style = Risorsa<Style>("Back"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = SorgenteSvg("resource://TeldeVex.Resources.back.svg")
            });

            var titolo = new Label { Style = Risorsa<Style>("Titolo") };
            Grid.SetColumn(titolo, 1);
            titolo.SetBinding(Label.TextProperty, Traduci("ACheOra"));

            var connessioneAssente = new BoxView
            {
                WidthRequest = 4,
                HeightRequest = 4,
                Margin = new Thickness(0, 4, 2, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = new CornerRadius(2)
            };
            Grid.SetColumn(connessioneAssente, 2);
            connessioneAssente.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleConnessioneSignalR", converter: new NotBooleanConverter()));
            connessioneAssente.SetBinding(VisualElement.BackgroundColorProperty, "ConnessioneSignalRColor");

            var connessionePresente = new BoxView
            {
                WidthRequest = 4,
                HeightRequest = 4,
                Margin = new Thickness(0, 2, 2, 0),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                CornerRadius = new CornerRadius(2)
            };
            Grid.SetColumn(connessionePresente, 2);
            connessionePresente.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleConnessioneSignalR");
            connessionePresente.SetBinding(VisualElement.BackgroundColorProperty, "ConnessioneSignalRColor");

            var orologioNero = new SvgCachedImage
            {
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Source = SorgenteSvg("resource://TeldeVex.Resources.clockblack.svg")
            };
            orologioNero.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleClockBlack");

            var orologio = new SvgCachedImage
            {
                WidthRequest = 15,
                HeightRequest = 15,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Source = SorgenteSvg("resource://TeldeVex.Resources.clock.svg")
            };
            orologio.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleClockBlack", converter: new NotBooleanConverter()));

            var tempo = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = Risorsa<OnPlatform<string>>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
            };
            tempo.SetBinding(Label.TextColorProperty, "ColoreTestoTimer");
            tempo.SetBinding(Label.TextProperty, new Binding("Time", BindingMode.TwoWay, stringFormat: "{0}\""));

            var timer = new StackLayout
            {
                WidthRequest = 45,
                HeightRequest = 40,
                Margin = new Thickness(0, 0, 15, 0),
                Padding = new Thickness(5),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(timer, 2);
            timer.SetBinding(VisualElement.IsVisibleProperty, "TimerIsActive");
            timer.SetBinding(VisualElement.BackgroundColorProperty, "TimerTextColor");
            timer.Children.Add(orologioNero);
            timer.Children.Add(orologio);
            timer.Children.Add(tempo);

            var intestazione = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                }
            };
            Grid.SetColumnSpan(intestazione, 5);
            intestazione.Children.Add(indietro);
            intestazione.Children.Add(titolo);
            intestazione.Children.Add(connessioneAssente);
            intestazione.Children.Add(connessionePresente);
            intestazione.Children.Add(timer);

            // Passi della prenotazione
            var passi = new StackLayout
            {
                HeightRequest = 2,
                Margin = new Thickness(10, 30, 10, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(passi, 1);
            Grid.SetColumnSpan(passi, 5);
            passi.SetBinding(BindableLayout.ItemsSourceProperty, "ListaStepsDaVisualizzare");
            BindableLayout.SetItemTemplate(passi, new DataTemplate(new TemplateStep { root = this, parentValues = new object[] { passi, this } }.LoadDataTemplate));

            // Fasce del giorno e orari disponibili
            var fasce = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            fasce.SetBinding(BindableLayout.ItemsSourceProperty, "ListaFasceGiorno");
            BindableLayout.SetItemTemplate(fasce, FasciaGiornoTemplate());

            var scorrimentoFasce = new ScrollView
            {
                HeightRequest = 50,
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                Orientation = ScrollOrientation.Horizontal,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = fasce
            };
            scorrimentoFasce.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleFasceGiorno");

            var orari = new SfChipGroup
            {
                ChipBackgroundColor = Color.Transparent,
                ChipPadding = new Thickness(5, 20, 0, 0),
                ChipTextColor = Risorsa<Color>("ColoreTesto"),
                ChipTextSize = Device.GetNamedSize(NamedSize.Medium, typeof(SfChipGroup)),
                DisplayMemberPath = "Descrizione",
                Type = SfChipsType.Action,
                ChipLayout = new FlexLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    AlignContent = FlexAlignContent.Start,
                    AlignItems = FlexAlignItems.Start,
                    Direction = FlexDirection.Row,
                    JustifyContent = FlexJustify.Start,
                    Wrap = FlexWrap.Wrap
                }
            };
            orari.SetBinding(SfChipGroup.CommandProperty, "ChipsCommand");
            orari.SetBinding(SfChipGroup.ItemsSourceProperty, "ListaDisponibili");

            var contenutoLista = new StackLayout { Margin = new Thickness(0) };
            contenutoLista.Children.Add(scorrimentoFasce);
            contenutoLista.Children.Add(orari);

            var lista = new ScrollView
            {
                Margin = new Thickness(20, 30, 20, 0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never,
                Content = contenutoLista
            };
            Grid.SetRow(lista, 2);
            Grid.SetColumnSpan(lista, 5);
            lista.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleList");

            // Nessuna disponibilita
            var animazioneVuota = new AnimationView
            {
                Style = Risorsa<Style>("Waiting"),
                IsEnabled = true
            };
            animazioneVuota.SetValue(AnimationView.AnimationProperty, "empty.json");

            var nessunaDisponibilita = new Label
            {
                Margin = new Thickness(0, 10, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = Risorsa<OnPlatform<string>>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Risorsa<Color>("Giallo")
            };
            nessunaDisponibilita.SetBinding(Label.TextProperty, Traduci("NessunaDisponibilita"));

            var contenutoVuoto = new StackLayout();
            contenutoVuoto.Children.Add(animazioneVuota);
            contenutoVuoto.Children.Add(nessunaDisponibilita);

            var listaVuota = new ScrollView
            {
                Margin = new Thickness(20, 0, 20, 20),
                Content = contenutoVuoto
            };
            Grid.SetRow(listaVuota, 2);
            Grid.SetColumnSpan(listaVuota, 5);
            listaVuota.SetBinding(VisualElement.IsVisibleProperty, "IsEmptyList");

            // Azioni
            var altraData = CreaPulsante("ScegliUnAltraData", "BackCommand", new Thickness(20, 0, 20, 0));
            Grid.SetRow(altraData, 3);

            var rileggi = CreaPulsante("RileggiOrariDisponibili", "RileggiCommand", new Thickness(20, 10, 20, 0));
            Grid.SetRow(rileggi, 4);
            rileggi.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleRileggi");

            var seSiLibera = CreaPulsante("NonTroviLOra", "SeSiLiberaCommand", new Thickness(20, 10, 20, 20));
            Grid.SetRow(seSiLibera, 5);
            seSiLibera.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleSeSiLibera");

            // Attesa
            var attesa = new AnimationView { Style = Risorsa<Style>("Waiting") };
            Grid.SetRowSpan(attesa, 6);
            Grid.SetColumnSpan(attesa, 5);
            attesa.SetBinding(VisualElement.IsVisibleProperty, "IsWaiting");
            attesa.SetBinding(VisualElement.IsEnabledProperty, "IsWaiting");
            attesa.SetValue(AnimationView.RepeatModeProperty, RepeatMode.Reverse);

            var contenuto = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = 80 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            contenuto.Children.Add(intestazione);
            contenuto.Children.Add(passi);
            contenuto.Children.Add(lista);
            contenuto.Children.Add(listaVuota);
            contenuto.Children.Add(altraData);
            contenuto.Children.Add(rileggi);
            contenuto.Children.Add(seSiLibera);
            contenuto.Children.Add(attesa);

            var pagina = new Grid
            {
                Margin = new Thickness(0, -1, 0, 0),
                BackgroundColor = Risorsa<Color>("ColoreBgPagina")
            };
            pagina.Children.Add(new SvgCachedImage
            {
                Style = Risorsa<Style>("Sfumatura"),
                Margin = new Thickness(0, -2, 0, 0)
            });
            pagina.Children.Add(contenuto);

            Content = pagina;
        }

        private static SfBorder CreaPulsante(string testo, string comando, Thickness margine)
        {
            var etichetta = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                FontFamily = Risorsa<OnPlatform<string>>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Risorsa<Color>("Giallo")
            };
            etichetta.SetBinding(Label.TextProperty, Traduci(testo));
            etichetta.Behaviors.Add(CreaComportamentoTap(comando));

            var bordo = new SfBorder
            {
                HeightRequest = 70,
                Margin = margine,
                BackgroundColor = Color.Transparent,
                BorderColor = Risorsa<Color>("Giallo"),
                BorderWidth = 0.5,
                Content = etichetta
            };
            Grid.SetColumnSpan(bordo, 5);
            return bordo;
        }

        private static ViewTappedButtonBehavior CreaComportamentoTap(string comando)
        {
            var comportamento = new ViewTappedButtonBehavior();
            comportamento.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            // The tap runs whatever command the view model exposes under this name.
            comportamento.SetBinding(ViewTappedButtonBehavior.CommandProperty, comando);
            return comportamento;
        }

        private static T Risorsa<T>(string chiave)
        {
            // Throws if the key is absent or the value is not a T.
            return (T)Application.Current.Resources[chiave];
        }

        private static BindingBase Traduci(string chiave)
        {
            // A null service provider is passed; the result is a binding yielding the localized
            // text for the key.
            return new TranslateExtension { Text = chiave }.ProvideValue(null);
        }

        private static ImageSource SorgenteSvg(string percorso)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(percorso);
        }
    }
}
