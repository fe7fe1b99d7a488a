/*
 * View model of the About page. It shows the version, the team and the credits, opens links, and
 * can display the push token. The log-out clears the barber and customer ids in both Preferences
 * and App, marks the customer as not logged in, and restarts navigation at FirstPage.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using TeldeVex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    /// <summary>
    /// About: the app's version, who made it, the thanks, the links, and the log-out (a tap on the
    /// version), which forgets the stored customer and starts again from FirstPage.
    /// </summary>
    public class AboutViewModel : BindableBase
    {
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        private bool _iswaiting;

        public AboutViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
        }

        public string Versione => AppInfo.VersionString;

        public string NomeAppPerProfessionista => "TeldeVex";

        public IEnumerable<Persona> PersoneInAzienda { get; } = new List<Persona>
        {
            new Persona { Nome = "Sviluppo", Lavoro = "App e servizi" },
            new Persona { Nome = "Grafica", Lavoro = "Icone e temi" }
        };

        public IEnumerable<Credits> CreditsToDisplay { get; } = new List<Credits>
        {
            new Credits { Name = "Xamarin.Forms", Object = "Interfaccia" },
            new Credits { Name = "Prism", Object = "Navigazione" },
            new Credits { Name = "Newtonsoft.Json", Object = "JSON" },
            new Credits { Name = "Polly", Object = "Nuovi tentativi" }
        };

        public bool IsWaiting
        {
            get { return this._iswaiting; }
            set { SetProperty(ref this._iswaiting, value); }
        }

        /// <summary>
        /// Each read of a command property builds a new DelegateCommand; the binding keeps
        /// whichever one it read.
        /// </summary>
        public DelegateCommand BackCommand => new DelegateCommand(async () => await _navigationService.GoBackAsync());

        /// <summary>
        /// Shows the current App.TokenFCM in a plain alert.
        /// </summary>
        public DelegateCommand TokenCommand => new DelegateCommand(async () =>
            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert("Token", App.TokenFCM, "OK"));

        public DelegateCommand SitoCommand => new DelegateCommand(() => Device.OpenUri(new Uri(App.IndirizzoSalonBackend)));
        public DelegateCommand FacebookCommand => new DelegateCommand(() => Device.OpenUri(new Uri("https://www.facebook.com")));
        public DelegateCommand InstagramCommand => new DelegateCommand(() => Device.OpenUri(new Uri("https://www.instagram.com")));

        public DelegateCommand LogOutCommand => new DelegateCommand(LogOut);

        private async void LogOut()
        {
            Analytics.TrackEvent("About | LogOut");
            // These writers also set App.ID_Barbiere and App.IDClienteCorrente to "0"; the lines
            // below overwrite both with empty strings, so Preferences end up holding 0 and App
            // empty text.
            await Helpers.ScriviLeggiDatiLocali.ScriviID_Barbiere(0);
            await Helpers.ScriviLeggiDatiLocali.ScriviID_Cliente(0);
            // The flag is cleared both in Preferences, for the next start, and in App, for the
            // running session.
            Preferences.Set("GiaLoggatoCliente", false);
            App.GiaLoggatoCliente = false;
            App.ID_Barbiere = "";
            App.IDClienteCorrente = "";
            // The leading "/" replaces the whole navigation stack, so Back can't return into the
            // logged-in pages. The phone number, password and neutral customer id stay stored.
            await _navigationService.NavigateAsync("/NavigationPage/FirstPage");
        }
    }
}
