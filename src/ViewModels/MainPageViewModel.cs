/*
 * Drives the home screen: it builds the drawer menu, exposes four shortcut buttons with their
 * labels and icons, and toggles the drawer and the social popup. Every page navigation here,
 * whether from a shortcut, the new-booking image or a drawer entry, goes through Vai, which
 * records an analytics event and then navigates by page name. Icons are SVG files embedded in the
 * app's resources and loaded by name through Icona. ApriMenuCommand sets IsSlideOpen and the
 * dimming flag together, and SelectVoceMenuCommand clears both before navigating.
 */
using System;
using System.Collections.ObjectModel;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// The home: the four shortcuts (shown both in the page and in the tab bar), the new-booking
    /// image, the social popup and the drawer menu, whose entries open every screen by page name.
    /// </summary>
    public class MainPageViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private bool _isSlideOpen;
        private bool _opacityMainPageForDrawerIsActive;
        private bool _isVisiblePopupSocial;

        public MainPageViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            // Screen size in scaled units, read once when the view model is built; the get-only
            // properties never update afterwards.
            DefaultWidth = Device.Info.ScaledScreenSize.Width;
            DefaultHeight = Device.Info.ScaledScreenSize.Height;
            // Each entry's Pagina is the name handed to NavigateAsync, and its icon is that name
            // lowercased, so "GestionePrenotazioni" gets the resource gestioneprenotazioni.svg.
            ListaMenu = new ObservableCollection<MenuDrawer>
            {
                Voce("Prenota", "Prenota"),
                Voce("Le mie prenotazioni", "GestionePrenotazioni"),
                Voce("Listino prestazioni", "ListinoPrestazioni"),
                Voce("Listino articoli", "ListinoArticoli"),
                Voce("Carrello", "Carrello"),
                Voce("Documenti", "GestioneDocumenti"),
                Voce("I miei documenti", "MieiDocumenti"),
                Voce("Premi", "Premi"),
                Voce("Bacheca", "Bacheca"),
                Voce("Chat", "ChatBot"),
                Voce("Feedback", "FeedBack"),
                Voce("Informazioni", "About")
            };
        }

        /// <summary>
        /// The icon name comes from the page name, not from the visible label, and every entry gets
        /// the same gray separator line.
        /// </summary>
        private static MenuDrawer Voce(string descrizione, string pagina)
        {
            return new MenuDrawer
            {
                Icona = Icona(pagina.ToLowerInvariant()),
                Descrizione = descrizione,
                LineaColorata = Color.Gray,
                Pagina = pagina
            };
        }

        private static ImageSource Icona(string nome)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TeldeVex.Resources." + nome + ".svg");
        }

        public ObservableCollection<MenuDrawer> ListaMenu { get; }

        public double DefaultWidth { get; }
        public double DefaultHeight { get; }

        public bool IsSlideOpen
        {
            get { return this._isSlideOpen; }
            set { SetProperty(ref this._isSlideOpen, value); }
        }

        /// <summary>
        /// True while the drawer is open: the page behind it is dimmed.
        /// </summary>
        public bool OpacityMainPageForDrawerIsActive
        {
            get { return this._opacityMainPageForDrawerIsActive; }
            set { SetProperty(ref this._opacityMainPageForDrawerIsActive, value); }
        }

        public bool IsVisiblePopupSocial
        {
            get { return this._isVisiblePopupSocial; }
            set { SetProperty(ref this._isVisiblePopupSocial, value); }
        }

        /// <summary>
        /// Shortcut commands; the fourth is labelled "Profilo" and opens "About", the same page as
        /// the drawer's "Informazioni" entry.
        /// </summary>
        public DelegateCommand Command1 => new DelegateCommand(() => Vai("GestionePrenotazioni"));
        public DelegateCommand Command2 => new DelegateCommand(() => Vai("Bacheca"));
        public DelegateCommand Command3 => new DelegateCommand(() => Vai("Premi"));
        public DelegateCommand Command4 => new DelegateCommand(() => Vai("About"));
        public DelegateCommand NuovaPrenotazioneCommand => new DelegateCommand(() => Vai("Prenota"));

        public string Testo1 => "Prenotazioni";
        public string Testo2 => "Bacheca";
        public string Testo3 => "Premi";
        public string Testo4 => "Profilo";

        /// <summary>
        /// Shortcut icons use the same resource names as the drawer entries for the same pages.
        /// </summary>
        public ImageSource Icona1 { get; } = Icona("gestioneprenotazioni");
        public ImageSource Icona2 { get; } = Icona("bacheca");
        public ImageSource Icona3 { get; } = Icona("premi");
        public ImageSource Icona4 { get; } = Icona("about");

        /// <summary>
        /// All eight badge icons load the same white notification SVG.
        /// </summary>
        public ImageSource IconaNotifica1 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotifica2 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotifica3 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotifica4 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotificaBacheca1 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotificaBacheca2 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotificaBacheca3 { get; } = Icona("notificationwhite");
        public ImageSource IconaNotificaBacheca4 { get; } = Icona("notificationwhite");

        /// <summary>
        /// Nothing tells the app of new messages yet, so the notification dots stay hidden.
        /// </summary>
        public bool ProfiloNotificaActive => false;
        public bool BachecaNotificaActive => false;

        public DelegateCommand ApriMenuCommand => new DelegateCommand(() =>
        {
            // Both flags are set together so the open drawer and the dimmed page stay in step.
            IsSlideOpen = true;
            OpacityMainPageForDrawerIsActive = true;
        });

        public DelegateCommand<MenuDrawer> SelectVoceMenuCommand => new DelegateCommand<MenuDrawer>(voce =>
        {
            // The drawer is shut before navigating, so it is already closed when the user comes
            // back to the home.
            IsSlideOpen = false;
            OpacityMainPageForDrawerIsActive = false;
            Vai(voce.Pagina);
        });

        /// <summary>
        /// The popup is only a visibility flag; opening or closing it does not navigate.
        /// </summary>
        public DelegateCommand ApriPopupSocialCommand => new DelegateCommand(() => IsVisiblePopupSocial = true);
        public DelegateCommand ChiudiPopupSocialCommand => new DelegateCommand(() => IsVisiblePopupSocial = false);
        public DelegateCommand FacebookCommand => new DelegateCommand(() => Device.OpenUri(new Uri("https://www.facebook.com")));
        public DelegateCommand InstagramCommand => new DelegateCommand(() => Device.OpenUri(new Uri("https://www.instagram.com")));

        /// <summary>
        /// Opens a page by its registered name; a name that is not registered leaves the home shown.
        /// </summary>
        private async void Vai(string pagina)
        {
            // The event name joins "MainPage | " with the page name, e.g. "MainPage | Premi", so
            // each target gets its own event.
            Analytics.TrackEvent("MainPage | " + pagina);
            // The name is relative, so the target page is pushed on top of the home.
            await _navigationService.NavigateAsync(pagina);
        }
    }
}
