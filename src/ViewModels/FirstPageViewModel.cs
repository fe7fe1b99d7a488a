/*
 * Holds the bindable state of a sign-in and registration page: the user's name, password, phone
 * and email fields, the consent flags, theme colors, an image, wait and visibility flags, and a
 * list of phone prefixes. Each public property stores its value through Prism's SetProperty, which
 * raises PropertyChanged only when the new value differs, so bound Xamarin.Forms views refresh
 * just on real changes. Commands wrap handler methods such as Entra, Registra and the social-login
 * methods, and the page binds its buttons to them. Private fields with no property keep values
 * that only the class's own methods use.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using TeldeVex.Models;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    public partial class FirstPageViewModel : BindableBase, IInitializeAsync
    {
        /// <summary>
        /// Both services start null and stay so until the class assigns them; a call through them
        /// before that throws NullReferenceException.
        /// </summary>
        INavigationService _navigationService = null;
        IDialogService _dialogService = null;
        /// <summary>
        /// Starts true, so the register button is enabled until something sets IsEnableBtnRegistra
        /// to false.
        /// </summary>
        private bool _isEnableBtnRegistra = true;

        private bool _condizioniGenerali;
        private bool _privacy;
        private bool _iswaiting;
        private bool _isVisibleTouchFaceID;
        private ImageSource _imageSourceImmagine;
        /// <summary>
        /// These Color fields hold the default Color value until their properties are set.
        /// </summary>
        private Color _thumbColore, _fontColoreDisattivo, _fontColoreAttivo, _coloreBackgroundelementi, _coloreFirstPage;       
        /// <summary>
        /// Unlike _listaFiltroPagina, this starts null, so a binding to ListaPrefissi sees no items
        /// until the collection is assigned.
        /// </summary>
        ObservableCollection<Prefisso> _listaPrefissi;
        private const string authenticationUrl = "https://auth-service.example/mobileauth/";
        System.Globalization.CultureInfo language = null;
 
        /// <summary>
        /// Created empty here, so ListaFiltroPagina is never null before its first assignment.
        /// </summary>
        ObservableCollection<string> _listaFiltroPagina = new ObservableCollection<string>();

        /// <summary>
        /// These expression-bodied properties build a new DelegateCommand on every read. A binding
        /// that reads one once keeps that instance, and with no can-execute delegate the command
        /// always reports it can run.
        /// </summary>
        public Prism.Commands.DelegateCommand LoginFacebookCommand => new Prism.Commands.DelegateCommand(DoLoginFacebook);
        public Prism.Commands.DelegateCommand LoginGoogleCommand => new Prism.Commands.DelegateCommand(DoLoginGoogle);
        public Prism.Commands.DelegateCommand LoginAppleCommand => new Prism.Commands.DelegateCommand(DoLoginApple);

        /// <summary>
        /// These have public setters and no initializer, so each stays null until assigned and does
        /// nothing if bound while null.
        /// </summary>
        public ICommand ShakeCommandCognome { get; set; }
        public ICommand ShakeCommandNome { get; set; }
        public ICommand ShakeCommandPassword { get; set; }
        public ICommand ShakeCommandDescrizione { get; set; }
        public ICommand ShakeCommandER { get; set; }
        public ICommand ShakeCommandCellulare { get; set; }
        public ICommand ShakeCommandEmail { get; set; }

        

        /// <summary>
        /// Like the other getter-style commands below, this builds a new DelegateCommand on each
        /// read, which runs Entra when executed.
        /// </summary>
        public Prism.Commands.DelegateCommand LoginCommand
        {
            get
            {
                return new Prism.Commands.DelegateCommand(Entra);
            }
        }

        public Prism.Commands.DelegateCommand IDCommand
        {
            get
            {
                return new Prism.Commands.DelegateCommand(GoID);
            }
        }

        public Prism.Commands.DelegateCommand CondizioniGeneraliCommand
        {
            get
            {
                return new Prism.Commands.DelegateCommand(GoCondizioniGenerali);
            }
        }

        public Prism.Commands.DelegateCommand PrivacyCommand
        {
            get
            {
                return new Prism.Commands.DelegateCommand(GoPrivacy);
            }
        }

        public Prism.Commands.DelegateCommand RegistraCommand
        {
            get
            {
                return new Prism.Commands.DelegateCommand(Registra);
            }
        }

        public Prism.Commands.DelegateCommand ElencoBarbieriCommand
        {
            get
            {
                return new Prism.Commands.DelegateCommand(GoElencoBarbieri);
            }
        }

        /// <summary>
        /// Typed on Prefisso, so when executed its handler receives the command parameter as a
        /// Prefisso.
        /// </summary>
        public Prism.Commands.DelegateCommand<Prefisso> ShowDialogPrefissiCommand { get; set; }

        private bool isVisibleAppleLogin;
        public bool IsVisibleAppleLogin
        {
            get { return isVisibleAppleLogin; }
            set { SetProperty(ref this.isVisibleAppleLogin, value); }
        }
        private string _prefissoScelto;
        public string PrefissoScelto
        {
            get { return this._prefissoScelto; }
            set { SetProperty(ref this._prefissoScelto, value); }
        }

        public bool IsEnableBtnRegistra
        {
            get { return this._isEnableBtnRegistra; }
            set { SetProperty(ref this._isEnableBtnRegistra, value); }
        }

        public ObservableCollection<string> ListaFiltroPagina
        {
            get { return _listaFiltroPagina; }
            // Assigning a new collection raises PropertyChanged for the whole list. Adding to or
            // removing from the current collection raises only its own CollectionChanged event.
            set { SetProperty(ref (this._listaFiltroPagina), value); }
        }

        private string email1;
        public string Email1
        {
            get { return this.email1; }
            set { SetProperty(ref this.email1, value); }
        }

        /// <summary>
        /// Starts false, so the email field is hidden until something sets IsVisibleEmail to true.
        /// </summary>
        private bool isVisibleEmail = false;
        public bool IsVisibleEmail
        {
            get { return isVisibleEmail; }
            set { SetProperty(ref this.isVisibleEmail, value); }
        }

        /// <summary>
        /// These plain fields have no property and raise no change notification, so a view cannot
        /// bind to them.
        /// </summary>
        string emailDaAltroProvider;
        string facebookID;
        string facebookPhotoURL;
        string appleUserID;

        public ObservableCollection<Prefisso> ListaPrefissi
        {
            get { return _listaPrefissi; }
            // The prefix list is replaced as a whole, just like ListaFiltroPagina.
            set { SetProperty(ref (this._listaPrefissi), value); }
        }

        private string _nome;
        public string Nome
        {
            get { return this._nome; }
            set { SetProperty(ref this._nome, value); }
        }

        private string _cognome;
        public string Cognome
        {
            get { return this._cognome; }
            set { SetProperty(ref this._cognome, value); }
        }

        public Color FontColoreDisattivo
        {
            get { return _fontColoreDisattivo; }
            set { SetProperty(ref (this._fontColoreDisattivo), value); }

        }

        public Color ThumbColore
        {
            get { return _thumbColore; }
            set { SetProperty(ref (this._thumbColore), value); }
        }

        public Color FontColoreAttivo
        {
            get { return _fontColoreAttivo; }
            set { SetProperty(ref (this._fontColoreAttivo), value); }
        }


        public Color ColoreBackgroundelementi
        {
            get { return _coloreBackgroundelementi; }
            set { SetProperty(ref (this._coloreBackgroundelementi), value); }
        }

        public Color ColoreFirstPage
        {
            get { return _coloreFirstPage; }
            set { SetProperty(ref (this._coloreFirstPage), value); }
        }



        private string _testoFaceID;
        public string TestoFaceID
        {
            get { return _testoFaceID; }
            set { SetProperty(ref (this._testoFaceID), value); }
        }

        public ImageSource Immagine
        {
            get { return _imageSourceImmagine; }
            set { SetProperty(ref (this._imageSourceImmagine), value); }
        }

        /// <summary>
        /// Setting true then false around a long-running step lets a bound indicator show progress.
        /// Each change notifies only when the value actually flips.
        /// </summary>
        public bool IsWaiting
        {
            get { return this._iswaiting; }

            set { SetProperty(ref (this._iswaiting), value); }
        }

        public bool IsVisibleTouchFaceID
        {
            get { return _isVisibleTouchFaceID; }

            set { SetProperty(ref (this._isVisibleTouchFaceID), value); }
        }


        private string _password;
        public string Password
        {
            get { return this._password; }
            // The password lives here in plain text for as long as this view model lives.
            set { SetProperty(ref (this._password), value); }
        }

        private string _descrizione;
        public string Descrizione
        {
            get { return this._descrizione; }
            set { SetProperty(ref (this._descrizione), value); }

        }

        private string _nCellulare;
        public string NCellulare
        {
            get { return this._nCellulare; }
            set { SetProperty(ref (this._nCellulare), value); }

        }

        /// <summary>
        /// The general-conditions consent flag, bound to the page's consent control. Like Privacy
        /// it starts false, so neither consent is given until the user sets it.
        /// </summary>
        public bool CondizioniGenerali
        {
            get { return this._condizioniGenerali; }
            set { SetProperty(ref this._condizioniGenerali, value); }
        }

        public bool Privacy
        {
            get { return this._privacy; }
            set { SetProperty(ref this._privacy, value); }
        }
    }
}
