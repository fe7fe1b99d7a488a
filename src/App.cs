/*
 * Starts the app under Prism. RegisterTypes maps every page, plus one dialog, to the names
 * navigation uses. OnInitialized then sets the cache id, merges the theme and picks the first page
 * from the barber id stored on the device. Prism calls RegisterTypes before OnInitialized, so both
 * navigation paths it takes already resolve. The static properties are state that all pages share:
 * the login and OnInitialized fill the barber and customer ids, which helpers such as
 * CqrsBeautyAppointmentExtension then send to the backend.
 */
using System.Collections.Generic;
using Prism;
using Prism.Ioc;
using Xamarin.Forms;

namespace TeldeVex
{
    /// <summary>
    /// The application the phone platform creates: the theme, the pages registered for navigation,
    /// the first navigation and the values the pages share while the app runs.
    /// </summary>
    public partial class App : PrismApplication
    {
        // Backend addresses: the hosts the code names; a host (the example in stubs/Host, the tests) may point them elsewhere.
        public static string IndirizzoSalonBackend { get; set; } = "https://salon-backend.example";
        public static string IndirizzoFunctions { get; set; } = "https://functions.example";
        public static string IndirizzoPasswordService { get; set; } = "https://passwordservice.example";
        // The x-functions-key the backend functions ask for.
        public static string ChiaveFunzioni { get; set; } = "chiave-funzioni-sviluppo";

        // The logged-in customer and the barber, as the login leaves them.
        public static int ID_BarbiereAppPersonalizzata { get; set; } = 1;
        /// <summary>
        /// Held as text because the backend requests carry it as a string. It stays empty until
        /// OnInitialized or the login fills it, and an empty value is sent as it is by every
        /// request that reads it.
        /// </summary>
        public static string ID_Barbiere { get; set; } = "";
        public static string DescrizioneBarbiere { get; set; } = "";
        public static string ID_ClienteNeutro { get; set; } = "";
        public static string IDClienteCorrente { get; set; } = "";
        public static bool GiaLoggatoCliente { get; set; }
        /// <summary>
        /// The values StatoRegistrazione is compared against; StatoRegistrazione starts empty, so
        /// it matches neither until it is set.
        /// </summary>
        public const string StatoRegistrazioneCompletata = "S";
        public const string StatoPresaInCarico = "N";
        public static string StatoRegistrazione { get; set; } = "";
        public static string NCellulareUtenteLoggato { get; set; } = "";
        public static string PasswordUtenteLoggato { get; set; } = "";
        public static string PortafoglioElettronico { get; set; } = "";
        public static string VisualizzaPortafoglioElettronico { get; set; } = "";
        public static string SaldoPuntiCliente { get; set; } = "";
        /// <summary>
        /// Defaults to the "it" language code until something assigns another one.
        /// </summary>
        public static string LinguaUtilizzata { get; set; } = "it";
        public static string UriImmagineDiBase { get; set; } = "resource://TeldeVex.Resources.";
        /// <summary>
        /// Null until it is assigned; AddDeviceUser writes a token to Preferences and leaves this
        /// property as it was.
        /// </summary>
        public static string TokenFCM { get; set; }

        /// <summary>Push notifications belong to the phone (a stand-in here): the device token of the logged-in customer is kept.</summary>
        public static void AddDeviceUser(string token)
        {
            // Preferences keeps the token across app restarts, under a key with the same name as
            // the TokenFCM property.
            Xamarin.Essentials.Preferences.Set("TokenFCM", token);
        }

        // Booking.
        public static int NStepPrenotazione { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so a page can enumerate it before any stations
        /// are loaded.
        /// </summary>
        public static IEnumerable<Models.Postazione> ElencoPostazioni { get; set; } = new List<Models.Postazione>();

        public App()
        {
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Needed because OnInitialized navigates to "NavigationPage/...": the first page is
            // wrapped in a navigation stack that later pages are pushed onto.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // Login and registration
            containerRegistry.RegisterForNavigation<Views.FirstPage>();
            containerRegistry.RegisterForNavigation<Views.CondizioniGenerali>();
            containerRegistry.RegisterForNavigation<Views.Privacy>();
            containerRegistry.RegisterForNavigation<Views.AggiungiIscrizioneServizio>();
            // A dialog, not a page: Prism's dialog service opens it by its view name, and it
            // cannot be a navigation target.
            containerRegistry.RegisterDialog<Views.DialogPrefissi, ViewModels.DialogPrefissiViewModel>();
            // Home and the pages it opens
            containerRegistry.RegisterForNavigation<Views.MainPage>();
            // Pages registered with an explicit view model get that one; the others get theirs
            // through Prism's view-model naming convention.
            containerRegistry.RegisterForNavigation<Views.About, ViewModels.AboutViewModel>();
            containerRegistry.RegisterForNavigation<Views.Bacheca>();
            containerRegistry.RegisterForNavigation<Views.ChatBot, ViewModels.ChatBotViewModel>();
            containerRegistry.RegisterForNavigation<Views.FeedBack, ViewModels.FeedBackViewModel>();
            containerRegistry.RegisterForNavigation<Views.PopUpAttivaNotifiche>();
            // Booking
            containerRegistry.RegisterForNavigation<Views.Prenota>();
            containerRegistry.RegisterForNavigation<Views.PrenotaData>();
            containerRegistry.RegisterForNavigation<Views.PopUpSceltaData>();
            containerRegistry.RegisterForNavigation<Views.PrenotaSceltaPostazione>();
            containerRegistry.RegisterForNavigation<Views.PrenotaQuando>();
            containerRegistry.RegisterForNavigation<Views.PrenotaOra>();
            containerRegistry.RegisterForNavigation<Views.PrenotaQuando2>();
            containerRegistry.RegisterForNavigation<Views.PrenotaConferma>();
            containerRegistry.RegisterForNavigation<Views.PrenotazionePeriodicaGiorno, ViewModels.PrenotazionePeriodicaGiornoViewModel>();
            containerRegistry.RegisterForNavigation<Views.PrenotazionePeriodicaConferma>();
            containerRegistry.RegisterForNavigation<Views.Popup.PopupScadutoPrenotaQuando>();
            // My bookings
            containerRegistry.RegisterForNavigation<Views.GestionePrenotazioni>();
            // Price lists and cart
            containerRegistry.RegisterForNavigation<Views.ListinoPrestazioni>();
            containerRegistry.RegisterForNavigation<Views.DettaglioPrestazione>();
            containerRegistry.RegisterForNavigation<Views.Galleria>();
            containerRegistry.RegisterForNavigation<Views.ListinoArticoli>();
            containerRegistry.RegisterForNavigation<Views.Carrello>();
            containerRegistry.RegisterForNavigation<Views.ProfiloDestinatario>();
            // Documents
            containerRegistry.RegisterForNavigation<Views.GestioneDocumenti>();
            containerRegistry.RegisterForNavigation<Views.DettaglioDocumento>();
            containerRegistry.RegisterForNavigation<Views.MieiDocumenti>();
            // Rewards
            containerRegistry.RegisterForNavigation<Views.Premi>();
        }

        /// <summary>
        /// Async void because Prism's override returns void; an exception thrown after an await
        /// here reaches no caller.
        /// </summary>
        protected override async void OnInitialized()
        {
            // The cache the agenda of PrenotaQuando2 keeps its readings in.
            MonkeyCache.FileStore.Barrel.ApplicationId = "TeldeVex";
            // Merged before any navigation, so the first page's static resource lookups find the
            // theme's keys when that page is built.
            Resources.MergedDictionaries.Add(new ThemeResources.BarbiereTheme());
            // Logged in: the login stored the customer's barber (FirstPageViewModel.LoginCommandExe).
            int idBarbiere = await Helpers.ScriviLeggiDatiLocali.LeggiID_Barbiere();
            // A stored id of zero or below counts as no login and sends the user to FirstPage.
            if (idBarbiere > 0)
            {
                ID_Barbiere = idBarbiere.ToString();
                // Read only on the logged-in path; on the other path these keep their empty
                // defaults until the login fills them.
                ID_ClienteNeutro = await Helpers.ScriviLeggiDatiLocali.LeggiID_ClienteNeutro();
                IDClienteCorrente = (await Helpers.ScriviLeggiDatiLocali.LeggiID_Cliente()).ToString();
                // Runs after the ids are set, so MainPage and its view model already see them when
                // they are created.
                await NavigationService.NavigateAsync("NavigationPage/MainPage");
            }
            else
            {
                // Also the path on a first launch, when no barber id has been stored yet.
                await NavigationService.NavigateAsync("NavigationPage/FirstPage");
            }
        }
    }
}
