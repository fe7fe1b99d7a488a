/*
 * Builds in code a full-screen page with a header row (back button, title, info icon), a
 * scrollable form of bound text fields, a horizontal list of payment items, a save label and a
 * waiting animation, all bound to an auto-wired view model. The helper methods below resolve
 * styles and colours, create translated bindings and attach tap behaviours that invoke commands.
 * They also build labels, entries and borders already placed in grid cells. The page's own
 * resource dictionary is assigned first so that later lookups can find its keys.
 */
namespace TeldeVex.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using FFImageLoading.Svg.Forms;
    using Lottie.Forms;
    using Prism.Mvvm;
    using Syncfusion.XForms.Border;
    using TeldeVex.Behaviors;
    using TeldeVex.Converters;
    using TeldeVex.CustomControls;
    using TeldeVex.Helpers;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfiloDestinatario : ContentPage
    {
        /// <summary>
        /// The tree is built from the inside out and Content is assigned last. The waiting
        /// animation is added after the scroll view and spans all three rows, so it draws on top of
        /// everything.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "DateTimeOffsetToDateString", new DateTimeOffsetToDateStringConverter() }
            };
            BackgroundColor = (Color)Risorsa("Nero");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ViewModelLocator.SetAutowireViewModel(this, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var contenitore = new Grid
            {
                Margin = new Thickness(0, -1, 0, 0),
                BackgroundColor = (Color)Risorsa("ColoreBgPagina")
            };
            contenitore.Children.Add(new SvgCachedImage { Style = (Style)Risorsa("Sfumatura") });

            var pagina = new Grid
            {
                Margin = new Thickness(0),
                RowDefinitions =
                {
                    new RowDefinition { Height = 100 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            var scorrimentoIndietro = new SwipeGestureRecognizer { Direction = SwipeDirection.Right };
            scorrimentoIndietro.SetBinding(SwipeGestureRecognizer.CommandProperty, "BackCommand");
            pagina.GestureRecognizers.Add(scorrimentoIndietro);

            var intestazione = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 50 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 50 }
                }
            };

            var pulsanteIndietro = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            pulsanteIndietro.Behaviors.Add(CreaComportamentoTocco("BackCommand"));
            pulsanteIndietro.Children.Add(new SvgCachedImage
            {
                Style = (Style)Risorsa("Back"),
                Source = ImmagineRisorsa("resource://TeldeVex.Resources.back.svg")
            });
            intestazione.Children.Add(pulsanteIndietro);

            var titolo = new Label { Style = (Style)Risorsa("Titolo") };
            Grid.SetColumn(titolo, 1);
            titolo.SetBinding(Label.TextProperty, Traduci("DestinatarioMerce"));
            intestazione.Children.Add(titolo);

            var info = new SvgCachedImage
            {
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = ImmagineRisorsa("resource://TeldeVex.Resources.info2.svg")
            };
            Grid.SetColumn(info, 2);
            info.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleConferma", converter: new NotBooleanConverter()));
            info.Behaviors.Add(CreaComportamentoTocco("AboutCommand"));
            intestazione.Children.Add(info);
            pagina.Children.Add(intestazione);

            var scorrimento = new ScrollView
            {
                Margin = new Thickness(20, 0, 20, 0),
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            Grid.SetRow(scorrimento, 1);

            var corpo = new StackLayout
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };

            var avviso = new Label
            {
                Style = (Style)Risorsa("StandarLabel"),
                Margin = new Thickness(5, 10, 5, 5),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)Risorsa("Giallo")
            };
            avviso.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleConferma");
            avviso.SetBinding(Label.TextProperty, Traduci("CampiVuoitiSeDestinatarioCorrispondeAOrdinante"));
            corpo.Children.Add(avviso);

            var modulo = new Grid
            {
                Margin = new Thickness(5, 10, 5, 5),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            modulo.Children.Add(CreaEtichetta("Destinatario", 0));
            modulo.Children.Add(CreaBordo(CreaCampo("Destinatario", 50), 0, 1));

            modulo.Children.Add(CreaEtichetta("Indirizzo", 1));
            modulo.Children.Add(CreaBordo(CreaCampo("DestinatarioIndirizzo", 25), 1, 1));

            modulo.Children.Add(CreaEtichetta("Comune", 2));
            var campoComune = CreaCampo("DestinatarioComune", 20);
            campoComune.Behaviors.Add(new NoNumbers());
            modulo.Children.Add(CreaBordo(campoComune, 2, 1));

            modulo.Children.Add(CreaEtichetta("CAPEProvincia", 3));
            var capProvincia = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(capProvincia, 3);
            Grid.SetColumn(capProvincia, 1);

            var campoCap = CreaCampo("DestinatarioCAP", 5);
            campoCap.Keyboard = Keyboard.Numeric;
            campoCap.Behaviors.Add(new PlainNumericEntryBehavior());
            capProvincia.Children.Add(CreaBordo(campoCap, 0, 0));
            capProvincia.Children.Add(CreaBordo(CreaCampo("DestinatarioProvincia", 2), 0, 1));
            modulo.Children.Add(capProvincia);
            corpo.Children.Add(modulo);

            var scorrimentoPagamenti = new ScrollView
            {
                HeightRequest = 50,
                Margin = new Thickness(10, 15, 10, 15),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = ScrollOrientation.Horizontal,
                VerticalScrollBarVisibility = ScrollBarVisibility.Never
            };
            var listaPagamenti = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            listaPagamenti.SetBinding(BindableLayout.ItemsSourceProperty, "ListaPagamentoMerce");
            BindableLayout.SetItemTemplate(listaPagamenti, new DataTemplate(new TemplatePagamento { parentValues = new object[] { listaPagamenti, scorrimentoPagamenti, corpo, scorrimento, pagina, contenitore, this } }.LoadDataTemplate));
            scorrimentoPagamenti.Content = listaPagamenti;
            corpo.Children.Add(scorrimentoPagamenti);

            var bordoSalva = new SfBorder
            {
                HeightRequest = 70,
                Margin = new Thickness(0, 20, 0, 30),
                BorderColor = (Color)Risorsa("Giallo"),
                BorderWidth = 0.5
            };
            bordoSalva.SetValue(SfBorder.BackgroundColorProperty, Color.Transparent);

            var salva = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                BackgroundColor = Color.Transparent,
                FontAttributes = FontAttributes.Bold,
                FontFamily = (OnPlatform<string>)Risorsa("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = (Color)Risorsa("Giallo")
            };
            salva.SetBinding(Label.TextProperty, Traduci("Salva"));
            salva.Behaviors.Add(CreaComportamentoTocco("SaveCommand"));
            bordoSalva.Content = salva;
            corpo.Children.Add(bordoSalva);

            scorrimento.Content = corpo;
            pagina.Children.Add(scorrimento);

            var attesa = new AnimationView { Style = (Style)Risorsa("Waiting") };
            Grid.SetRowSpan(attesa, 3);
            attesa.SetBinding(VisualElement.IsVisibleProperty, "IsWaiting");
            attesa.SetBinding(VisualElement.IsEnabledProperty, "IsWaiting");
            pagina.Children.Add(attesa);

            contenitore.Children.Add(pagina);
            Content = contenitore;
        }

        private object Risorsa(string chiave)
        {
            // Page resources are checked first, so a page key hides an application key with the
            // same name. Otherwise the application dictionary is read directly.
            if (Resources != null && Resources.TryGetValue(chiave, out var valore))
                return valore;
            return Application.Current.Resources[chiave];
        }

        private static BindingBase Traduci(string testo, string formato = null)
        {
            var estensione = new TranslateExtension { Text = testo };
            if (formato != null)
                estensione.StringFormat = formato;
            // The extension only supplies a binding here, and no service provider is passed to it.
            return estensione.ProvideValue(null);
        }

        private static ImageSource ImmagineRisorsa(string percorso)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(percorso);
        }

        private static ViewTappedButtonBehavior CreaComportamentoTocco(string comando)
        {
            var comportamento = new ViewTappedButtonBehavior();
            // Each tap scales the view and runs the command found at the given binding path.
            comportamento.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, TeldeVex.Behaviors.AnimationType.Scale);
            comportamento.SetBinding(ViewTappedButtonBehavior.CommandProperty, comando);
            return comportamento;
        }

        private Label CreaEtichetta(string testo, int riga)
        {
            var etichetta = new Label
            {
                Style = (Style)Risorsa("StandarLabel"),
                Margin = new Thickness(0, 15, 0, 0)
            };
            Grid.SetRow(etichetta, riga);
            // The format adds a colon, so the translated text T is shown as "T:".
            etichetta.SetBinding(Label.TextProperty, Traduci(testo, "{0}:"));
            return etichetta;
        }

        private EntryWithoutBorders CreaCampo(string percorso, int lunghezzaMassima)
        {
            // MaxLength caps typed input, for example 5 characters for the postal code field and 2
            // for the province field.
            var campo = new EntryWithoutBorders
            {
                Style = (Style)Risorsa("StileEntry"),
                MaxLength = lunghezzaMassima
            };
            campo.SetBinding(Entry.TextProperty, percorso);
            return campo;
        }

        private SfBorder CreaBordo(View contenuto, int riga, int colonna)
        {
            var bordo = new SfBorder
            {
                Style = (Style)Risorsa("StileBorderEntry"),
                Margin = new Thickness(0, 15, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                BorderWidth = 0.5,
                Content = contenuto
            };
            Grid.SetRow(bordo, riga);
            // For the postal code and province pair, row 0 and columns 0 and 1 refer to the inner
            // two-column grid, not the form.
            Grid.SetColumn(bordo, colonna);
            return bordo;
        }
    }
}
