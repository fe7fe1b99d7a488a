/*
 * Builds the bookings page in code. It sets up local date converters, then a grid holding a
 * header, a subtitle, a refreshable booking list, an empty-list message, an add button and a
 * waiting animation. Controls bind to the view model that Prism wires up, and small helpers
 * resolve resources, images and translated text.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using TeldeVex.Behaviors;
using TeldeVex.Converters;
using TeldeVex.Helpers;
using TeldeVex.ViewModels;
using Lottie.Forms;
using Prism.Mvvm;
using Prism.Navigation.Xaml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace TeldeVex.Views
{
    public partial class GestionePrenotazioni : ContentPage
    {
        /// <summary>
        /// Registered by name in the page's name scope; a tap fires both the code-behind handler
        /// and the bound AddCommand.
        /// </summary>
        private SvgCachedImage NuovaPrenotazioneDaGestionePrenotazioni;

        /// <summary>
        /// The list and the empty message share row 2, and their opposite bindings on ListaVuota
        /// keep only one visible.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "DateTimeOffsetToWeekDayString", new DateTimeOffsetToWeekDayStringShortConverter() },
                { "DateTimeOffsetToDayString", new DateTimeOffsetToDayStringConverter() },
                { "DateTimeOffsetToMonthString", new DateTimeOffsetToMonthStringConverter() },
                { "DateTimeOffsetToTimeString", new DateTimeOffsetToTimeStringConverter() }
            };

            BackgroundColor = (Color)Risorsa("Nero");
            On<iOS>().SetUseSafeArea(true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var sfumatura = new SvgCachedImage { Style = (Style)Risorsa("Sfumatura") };

            var contenuto = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(100) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var scorriVersoHome = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            var navigaHome = new NavigateToExtension { Name = "MainPage" };
            scorriVersoHome.Command = navigaHome
                .ProvideValue(new DestinazioneValore(scorriVersoHome, SwipeGestureRecognizer.CommandProperty));
            contenuto.GestureRecognizers.Add(scorriVersoHome);

            // Intestazione con pulsante indietro e titolo
            var intestazione = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(50) }
                }
            };

            var indietro = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            var tapIndietro = new ViewTappedButtonBehavior();
            tapIndietro.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            tapIndietro.SetBinding(ViewTappedButtonBehavior.CommandProperty, new Binding("BackCommand"));
            indietro.Behaviors.Add(tapIndietro);

            var iconaIndietro = new SvgCachedImage { Style = (Style)Risorsa("Back") };
            iconaIndietro.SetValue(CachedImage.SourceProperty, Immagine("resource://TeldeVex.Resources.back.svg"));
            indietro.Children.Add(iconaIndietro);
            intestazione.Children.Add(indietro);

            var titolo = new Label { Style = (Style)Risorsa("Titolo") };
            Grid.SetColumn(titolo, 1);
            Traduci(titolo, "LeMie");
            intestazione.Children.Add(titolo);
            contenuto.Children.Add(intestazione);

            var sottotitolo = new Label
            {
                Style = (Style)Risorsa("Titolo"),
                Margin = new Thickness(0, -17, 0, 0)
            };
            Grid.SetRow(sottotitolo, 1);
            Traduci(sottotitolo, "Prenotazioni");
            contenuto.Children.Add(sottotitolo);

            // Elenco delle prenotazioni
            var elenco = new StackLayout { Margin = new Thickness(5, 0, 5, 0) };
            Grid.SetRow(elenco, 2);
            elenco.SetBinding(IsVisibleProperty, new Binding("ListaVuota", converter: new NotBooleanConverter()));

            var messaggioCancella = new Label
            {
                Margin = new Thickness(0, 15, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Center,
                FontFamily = (OnPlatform<string>)Risorsa("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                TextColor = (Color)Risorsa("ColoreTesto")
            };
            Traduci(messaggioCancella, "CancellaPrenotazioneMsg");
            elenco.Children.Add(messaggioCancella);

            var aggiorna = new RefreshView
            {
                Margin = new Thickness(25, 25, 0, 0),
                RefreshColor = (Color)Risorsa("Giallo")
            };
            aggiorna.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsWaiting"));
            aggiorna.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand"));

            var listaPrenotazioni = new CollectionView
            {
                BackgroundColor = Color.Transparent,
                SelectionMode = SelectionMode.None,
                ItemTemplate = new DataTemplate(CreaElementoPrenotazione)
            };
            listaPrenotazioni.SetBinding(ItemsView.ItemsSourceProperty, new Binding("ListaDaVisualizzare"));
            aggiorna.Content = listaPrenotazioni;
            elenco.Children.Add(aggiorna);
            contenuto.Children.Add(elenco);

            // Messaggio per lista vuota
            var vuoto = new StackLayout { Margin = new Thickness(5, 0, 0, 0) };
            Grid.SetRow(vuoto, 2);
            vuoto.SetBinding(IsVisibleProperty, new Binding("ListaVuota"));

            var nessunaPrenotazione = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontFamily = (OnPlatform<string>)Risorsa("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = (Color)Risorsa("Giallo")
            };
            Traduci(nessunaPrenotazione, "NessunaPrenotazione");
            vuoto.Children.Add(nessunaPrenotazione);
            contenuto.Children.Add(vuoto);

            // Pulsante nuova prenotazione
            NuovaPrenotazioneDaGestionePrenotazioni = new SvgCachedImage
            {
                StyleId = "NuovaPrenotazioneDaGestionePrenotazioni",
                Style = (Style)Risorsa("Plus"),
                Margin = new Thickness(0, 0, 20, 20),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.End
            };
            var nomi = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nomi);
            nomi.RegisterName("NuovaPrenotazioneDaGestionePrenotazioni", NuovaPrenotazioneDaGestionePrenotazioni);

            Grid.SetRow(NuovaPrenotazioneDaGestionePrenotazioni, 2);
            NuovaPrenotazioneDaGestionePrenotazioni.SetBinding(IsVisibleProperty, new Binding("IsVisiblePrenota"));
            NuovaPrenotazioneDaGestionePrenotazioni.SetValue(CachedImage.SourceProperty, Immagine("resource://TeldeVex.Resources.plus.svg"));

            var tapNuova = new ViewTappedButtonBehavior();
            tapNuova.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            NuovaPrenotazioneDaGestionePrenotazioni.Behaviors.Add(tapNuova);

            var tocco = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            tocco.Tapped += NuovaPrenotazioneDaGestionePrenotazioni_Tapped;
            tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("AddCommand"));
            NuovaPrenotazioneDaGestionePrenotazioni.GestureRecognizers.Add(tocco);
            contenuto.Children.Add(NuovaPrenotazioneDaGestionePrenotazioni);

            // Animazione di attesa
            var attesa = new AnimationView { Style = (Style)Risorsa("Waiting") };
            Grid.SetRowSpan(attesa, 3);
            attesa.SetBinding(IsVisibleProperty, new Binding("IsWaiting"));
            attesa.SetBinding(IsEnabledProperty, new Binding("IsWaiting"));
            contenuto.Children.Add(attesa);

            var pagina = new Grid { BackgroundColor = (Color)Risorsa("ColoreBgPagina") };
            pagina.Children.Add(sfumatura);
            pagina.Children.Add(contenuto);

            Content = pagina;
        }

        /// <summary>
        /// Checks the page dictionary first so the local converters resolve, and otherwise falls
        /// back to application resources.
        /// </summary>
        private object Risorsa(string chiave) =>
            Resources.TryGetValue(chiave, out var valore) ? valore : Application.Current.Resources[chiave];

        private static object Immagine(string sorgente) =>
            new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(sorgente);

        private static void Traduci(Label etichetta, string chiave)
        {
            var traduzione = new TranslateExtension { Text = chiave };
            var binding = traduzione
                .ProvideValue(new DestinazioneValore(etichetta, Label.TextProperty));
            etichetta.SetBinding(Label.TextProperty, binding);
        }

        /// <summary>
        /// Lets markup extensions run from code by answering only IProvideValueTarget with itself
        /// and returning null for anything else.
        /// </summary>
        private sealed class DestinazioneValore : IServiceProvider, IProvideValueTarget
        {
            public DestinazioneValore(object oggetto, object proprieta)
            {
                TargetObject = oggetto;
                TargetProperty = proprieta;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType) =>
                serviceType == typeof(IProvideValueTarget) ? this : null;
        }
    }
}
