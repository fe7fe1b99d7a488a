/*
 * Handles customer sign-in and sign-up for the first page: social sign-in with Apple, Facebook or
 * Google, biometric sign-in from stored credentials, phone and password login, password recovery
 * and registration. Social sign-in first settles an email address, asks the backend whether it is
 * already known, registers it if not, and then logs in with the password the backend returns for
 * that email. Each backend request posts a JSON dictionary to a path under
 * App.IndirizzoSalonBackend with an x-functions-key header, and all but the recovery request go
 * through a Polly policy that retries network failures and turns a final failure into an empty
 * string. Results are kept in bindable properties, App static fields and Preferences. The fields
 * emailDaAltroProvider, facebookID, facebookPhotoURL and appleUserID carry a social sign-in's data
 * into the later login and registration requests.
 */
namespace TeldeVex.ViewModels
{
    using Acr.UserDialogs;
    using TeldeVex.Renderers;
    using TeldeVex.Resources;
    using TeldeVex.Views;
    using Microsoft.AppCenter.Analytics;
    using Newtonsoft.Json;
    using Plugin.Fingerprint;
    using Plugin.Fingerprint.Abstractions;
    using Polly;
    using Prism.Mvvm;
    using Prism.Navigation;
    using Prism.Services.Dialogs;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using AppResources = Resources.AppResources;

    public partial class FirstPageViewModel : Prism.Mvvm.BindableBase, IInitializeAsync
    {
        /// <summary>
        /// Starts the social flow for Apple. The task from OnAuthenticate is not awaited, so this
        /// returns at its first await, and any failure is caught and shown inside OnAuthenticate
        /// itself.
        /// </summary>
        private void DoLoginApple()
        {

            OnAuthenticate("Apple");
        }

        /// <summary>
        /// Same as DoLoginApple, with the Facebook scheme.
        /// </summary>
        private void DoLoginFacebook()
        {
            OnAuthenticate("Facebook");
        }

        private void DoLoginGoogle()
        {
            // Same as DoLoginApple, with the Google scheme.
            OnAuthenticate("Google");
        }

        /// <summary>
        /// Gets an identity from the provider, normalises the email and names, then either logs in
        /// an account the backend already knows or registers a new one first. The scheme string
        /// also selects the provider-specific keys and fields, so it must be exactly "Apple",
        /// "Facebook" or "Google".
        /// </summary>
        async Task OnAuthenticate(string scheme)
        {
            try
            {
                WebAuthenticatorResult r = null;

                // Only Apple on iOS 13 or later uses the native sheet. Apple on Android or older
                // iOS falls through to the web flow below with the same "Apple" scheme.
                if (scheme.Equals("Apple")
                    && DeviceInfo.Platform == DevicePlatform.iOS
                    && DeviceInfo.Version.Major >= 13)
                {
                    // Use Native Apple Sign In on iOS 13+
                    r = await AppleSignInAuthenticator.AuthenticateAsync(
                        new AppleSignInAuthenticator.Options
                        {
                            IncludeEmailScope = true,
                            IncludeFullNameScope = true
                        });
                }
                else
                {
                    // The suffix after the scheme tells the backend which app is asking: the
                    // custom barber ID when one is set, otherwise the package name.
                    var id = "";
                    if (App.ID_BarbiereAppPersonalizzata > 0)
                    {
                        id = App.ID_BarbiereAppPersonalizzata.ToString();
                    }
                    else
                    {
                        id = AppInfo.PackageName;
                    }
                    // For example, scheme "Google" with App.ID_BarbiereAppPersonalizzata 7 gives
                    // authenticationUrl + "Google|7". With an ID of 0 the package name takes the
                    // place of 7.
                    var authUrl = new Uri(authenticationUrl + scheme + "|" + id);
                    // WebAuthenticator finishes when the browser is sent to this scheme, so it
                    // must match the callback scheme the app registers on each platform.
                    var callbackUrl = new Uri("xamarinessentials://");
                    r = await WebAuthenticator.AuthenticateAsync(authUrl, callbackUrl);
                }
                // A null result leaves every field unchanged and ends the method silently.
                if (r != null)
                {
                    var emailAuth = "";
                    var picture = "";
                    var nameIdentifier = "";
                    // Missing or empty provider values leave emailAuth, picture and nameIdentifier
                    // as "".
                    if (r.Properties.TryGetValue("email", out var email)
                        && !string.IsNullOrEmpty(email))
                    {
                        emailAuth = email;
                    }
                    // givenName and surName stay null when the key is absent, which is why the
                    // later checks use IsNullOrEmpty.
                    r.Properties.TryGetValue("givenName", out var givenName);
                    r.Properties.TryGetValue("surName", out var surName);
                    if (r.Properties.TryGetValue("picture", out var picture1)
                        && !string.IsNullOrEmpty(picture1))
                    {
                        picture = picture1;
                    }
                    if (r.Properties.TryGetValue("nameIdentifier", out var nameIdentifier1)
                        && !string.IsNullOrEmpty(nameIdentifier1))
                    {
                        nameIdentifier = nameIdentifier1;
                    }

                    // The native Apple result reports the name and user ID under different keys,
                    // and these values replace the generic ones when present.
                    if (scheme == "Apple")
                    {
                        if (r.Properties.TryGetValue("name", out var name)
                            && !string.IsNullOrEmpty(name))
                        {
                            givenName = name;
                        }
                        if (r.Properties.TryGetValue("user_id", out var user_id)
                            && !string.IsNullOrEmpty(user_id))
                        {
                            nameIdentifier = user_id;
                        }
                    }

                    // These instance fields are sent with the registration request by
                    // CreaClienteN2. Google sets none of them.
                    switch (scheme)
                    {
                        case "Facebook":
                            facebookID = nameIdentifier;
                            facebookPhotoURL = picture;
                            break;

                        case "Apple":
                            appleUserID = nameIdentifier;
                            break;
                    }

                    if (!String.IsNullOrEmpty(emailAuth))
                    {
                        emailAuth = emailAuth.Replace("%40", "@");
                    }
                    if (!String.IsNullOrEmpty(surName))
                    {
                        surName = surName.Replace("+", " ");
                    }
                    if (!String.IsNullOrEmpty(givenName))
                    {
                        givenName = givenName.Replace("+", " ");
                    }
                    // Apple may return the email only on the first sign-in, so an empty email is
                    // looked up from the Apple user ID. If that lookup fails it yields "", and the
                    // empty email is then passed to VerificaEmail1.
                    if (scheme == "Apple" && String.IsNullOrEmpty(emailAuth))
                    {
                        emailAuth = await RicavaEmailDaAppleUserID(nameIdentifier);
                    }

                    // VerificaEmail1 returns the backend's reply for this email. An empty reply is
                    // treated as "no account yet" and leads to registration. Any other reply is
                    // used directly as the login password.
                    string passwordCliente = await VerificaEmail1(emailAuth);
                    if (string.IsNullOrEmpty(passwordCliente))
                    {
                        //nuova registrazione
                        Cognome = surName;
                        Nome = givenName;
                        // IsVisibleEmail makes InizioRegistrazione validate Email1 and send it to
                        // the backend. The duplicate-email check there passes, because this email
                        // was just found to be unknown.
                        IsVisibleEmail = true;
                        Email1 = emailAuth;
                        // Both agreements start ticked for provider sign-ups.
                        CondizioniGenerali = true;
                        Privacy = true;
                        // The name checks are skipped only for the parts the provider did not
                        // supply, so a provider with no surname does not block registration.
                        bool NoControlloNome = false;
                        bool NoControlloCognome = false;
                        if (String.IsNullOrEmpty(Nome))
                        {
                            NoControlloNome = true;
                        }
                        if (String.IsNullOrEmpty(Cognome))
                        {
                            NoControlloCognome = true;
                        }
                        // The arguments skip the phone checks and suppress the "password sent"
                        // notice. This await only completes when the registration page reaches its
                        // success branch and sets its completion source.
                        await InizioRegistrazione(true, true, NoControlloNome, NoControlloCognome);
                        //il cliente avra una password casuale che pero non gli sara inviata
                        passwordCliente = await VerificaEmail1(emailAuth);
                        // Asking again after registration returns the new account's value, which
                        // becomes the login password.
                        Password = passwordCliente;
                        // A non-empty emailDaAltroProvider makes FaiLogin skip the phone check and
                        // makes Login2 send the email instead of the phone number.
                        emailDaAltroProvider = emailAuth;
                        LoginCommandExe(true);
                    }
                    else
                    {
                        // Known account: the backend's reply is used as the password right away.
                        Password = passwordCliente;
                        emailDaAltroProvider = emailAuth;
                        LoginCommandExe(true);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation includes the user closing the browser or the Apple sheet. It is
                // only logged, with no alert.
                Console.WriteLine("Login canceled.");
            }
            catch (Exception ex)
            {
                // Any other failure, including errors from the backend calls or from the login
                // that follows, is reported with the generic invalid-authentication alert.
                Console.WriteLine("Failed: " + ex.Message);
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgInvalidAuth, AppResources.AlertOK);
            }
        }

        /// <summary>
        /// Receives the prefix chosen in the prefix dialog and stores it for the recovery, login
        /// and registration requests.
        /// </summary>
        void CloseDialogCallback(IDialogResult dialogResult)
        {
            PrefissoScelto = dialogResult.Parameters.GetValue<string>("PrefissoScelto");
        }

        /// <summary>
        /// Opens the price list for the custom app's barber and marks that the price list was
        /// opened from the first page. When no custom barber ID is set, only the analytics event is
        /// recorded.
        /// </summary>
        public void GoElencoBarbieri()
        {
            Analytics.TrackEvent("FirstPage | GoElencoBarbieri");
            if (App.ID_BarbiereAppPersonalizzata != 0)
            {
                var navigationParams = new NavigationParameters
                {
                    { "id_barbiere", App.ID_BarbiereAppPersonalizzata },
                    { "_sonoInFirstPage", true }
                };
                // The navigation task is not awaited, so this method returns before the page is
                // shown.
                this._navigationService.NavigateAsync(nameof(ListinoPrestazioni), navigationParams);
            }
        }

        /// <summary>
        /// Records the event and opens the general conditions page without awaiting navigation.
        /// </summary>
        public void GoCondizioniGenerali()
        {
            Analytics.TrackEvent("FirstPage | GoCondizioniGenerali");
            this._navigationService.NavigateAsync(nameof(CondizioniGenerali));
        }

        /// <summary>
        /// Records the event and opens the privacy page without awaiting navigation.
        /// </summary>
        public void GoPrivacy()
        {
            Analytics.TrackEvent("FirstPage | GoPrivacy");
            this._navigationService.NavigateAsync(nameof(Privacy));
        }

        /// <summary>
        /// Biometric login: after a successful Touch/Face ID check, the stored phone number and
        /// password are loaded into the bound properties and the normal login is run. Being async
        /// void, exceptions here are not returned to any caller.
        /// </summary>
        public async void GoID()
        {
            Analytics.TrackEvent("Login | GoID");

            var request = new AuthenticationRequestConfiguration("Touch/Face ID", AppResources.AlertTouchIdFaceMessage);
            var response = await CrossFingerprint.Current.AuthenticateAsync(request);
            if (response.Authenticated)
            {
                // Loading into the bound properties means the form shows the stored values, and
                // they are what Login2 later sends.
                NCellulare = await Helpers.ScriviLeggiDatiLocali.LeggiNCellulare();
                Password = await Helpers.ScriviLeggiDatiLocali.LeggiPassword();
                // Null stored values are turned into "" so the comparison below also covers "never
                // saved".
                if (NCellulare == null)
                {
                    NCellulare = "";
                }
                if (Password == null)
                {
                    Password = "";
                }
                // The alert is shown only when both values are empty. If just one is empty, Entra
                // still runs, and FaiLogin's own empty-field checks report it.
                if (NCellulare == "" && Password == "")
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgLoginClienteWithTouch, AppResources.AlertOK);
                }
                else
                {
                    Entra();
                }
            }
            else
            {
                // A failed or cancelled biometric check shows the invalid-authentication alert.
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgInvalidAuth, AppResources.AlertOK);
            }
        }

        /// <summary>
        /// Starts Recupera without awaiting it, so errors from the recovery request do not reach
        /// the caller.
        /// </summary>
        public void RecuperaPassword()
        {
            Recupera();
        }

        /// <summary>
        /// Asks the backend to send a password-recovery link for the phone number. The reply only
        /// selects which of two messages is shown.
        /// </summary>
        private async Task Recupera()
        {
            // With no prefix chosen, the prompt's text is stored in NCellulare. The request below
            // then carries an empty prefix.
            if (PrefissoScelto == "")
            {
                IUserDialogs DI;
                DI = UserDialogs.Instance;
                PromptResult mioprompt;
                mioprompt = await DI.PromptAsync(AppResources.PromptPrefissoNCell, AppResources.PromptPrefissoNCellMsg, null, "OK", null, InputType.Phone);
                if (mioprompt.Ok)
                {
                    NCellulare = mioprompt.Text;
                }
                else
                {
                    // Dismissing the prompt ends recovery without any request.
                    return;
                }
            }
            using (var client = new HttpClient())
            {
                string url = App.IndirizzoSalonBackend + "/api/invioUrlRecuperoPassword";
                // The function key for this URL is fetched before each request and sent as a
                // header. This request has no retry policy and no exception handling.
                client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                var info = new Dictionary<string, string>
                        {
                            { "prefissoncellulare", PrefissoScelto },
                            { "ncellulare", NCellulare },
                            { "nomeapp", "Demo Barbershop" }
                        };
                // The barber ID is added only for the custom app, so the backend can scope the
                // lookup.
                if (App.ID_BarbiereAppPersonalizzata > 0)
                {
                    info.Add("id_barbiere", App.ID_BarbiereAppPersonalizzata.ToString());
                }
                var json = JsonConvert.SerializeObject(info);
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                var response = await client.PostAsync($"{url}", content);
                string risultato = await response.Content.ReadAsStringAsync();
                // Any reply containing "OK" shows the SMS-sent message. Everything else, including
                // an error page, shows the valid-phone message.
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.RecuperoPasswordCliente, risultato.Contains("OK") ? AppResources.AlertMsgRecuperoPswConSms : AppResources.AlertMsgCellulareValido, AppResources.AlertOK);
            }
        }

        /// <summary>
        /// Runs the login with phone checks active (false), as used by the form and by GoID.
        /// </summary>
        public void Entra()
        {
            LoginCommandExe(false);
        }

        /// <summary>
        /// Validates the inputs, makes sure the customer is linked to a barber when on the first
        /// page, logs in, and then either finishes (registration complete) or continues
        /// registration (registration taken in charge). NoControlloCellulare true skips the
        /// empty-phone check and, after login, adopts the phone number stored on the account.
        /// </summary>
        private async Task FaiLogin(bool NoControlloCellulare)
        {
            // Social sign-ins set emailDaAltroProvider, so the phone number is not required for
            // them.
            if (string.IsNullOrEmpty(emailDaAltroProvider))
            {
                if (NoControlloCellulare == false)
                {
                    if (String.IsNullOrEmpty(NCellulare))
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertCellulareVuoto, AppResources.AlertOK);
                        return;
                    }

                }
            }

            // A password is always required, including the one obtained for social sign-in.
            if (string.IsNullOrEmpty(Password))
            {
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertPasswordVuota, AppResources.AlertOK);
                return;
            }

            bool paginaValida = true;

            // Linking to a barber happens only when the page was opened from the first page.
            if (SonoInFirstPage == true)
            {
                if (App.ID_BarbiereAppPersonalizzata == 0)
                {
                    //non e' la app personalizzata
                    //devo trovare l'id_barbiere del barbiere che ha associato il cliente
                    int.TryParse(App.ID_Barbiere, out int idBarbiere);
                    // AssociaBarbiereCliente receives the current barber ID, or 0 when
                    // App.ID_Barbiere is not a number. Its reply overwrites App.ID_Barbiere, and
                    // that reply is "" after any failure.
                    App.ID_Barbiere = await AssociaBarbiereCliente(idBarbiere);
                    if (!string.IsNullOrEmpty(App.ID_Barbiere))
                    {
                        // A reply of "0" means no barber is linked, which blocks the login. Any
                        // other non-empty reply is shown with App.DescrizioneBarbiere.
                        if (App.ID_Barbiere == "0")
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AssociaCliente, AppResources.AssociaClienteMsg, AppResources.AlertOK);
                            paginaValida = false;
                        }
                        else
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AssociaCliente, AppResources.AssociaClienteMsgConBarbiere + " " + App.DescrizioneBarbiere, AppResources.AlertOK);
                        }
                    }
                }
                // This check covers both a failed link in the generic app and the custom app,
                // where App.ID_Barbiere must already have been set elsewhere.
                if (App.ID_Barbiere == "" || App.ID_Barbiere == null)
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AssociaCliente, AppResources.AssociaClienteMsg, AppResources.AlertOK);
                    paginaValida = false;
                }
            }


            if (paginaValida == true)
            {
                // Login returns "" when every attempt failed or a non-network error occurred, and
                // that shows the invalid-authentication alert.
                string risposta = await Login();
                if (string.IsNullOrEmpty(risposta))
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.LoginCliente, AppResources.MsgInvalidAuth, AppResources.AlertOK);
                }
                else
                {
                    // Reply markers: "T1" shows the wrong-password message and "T2" shows the
                    // not-registered message. Both stop the method before anything is stored.
                    if (risposta.Contains("T1"))
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.LoginCliente, AppResources.MsgPasswordNonCorretta, AppResources.AlertOK);
                        return;
                    }
                    else if (risposta.Contains("T2"))
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.LoginCliente, AppResources.MsgClienteNonRegistrato, AppResources.AlertOK);
                        return;
                    }

                    // The JSON reply is flattened by stripping brackets, quotes and field labels,
                    // leaving comma-separated values in a fixed order: ID, name, surname, phone,
                    // credit, credit visibility, points, points visibility, photo and state. For
                    // example [{"ID":5,"Nome":"A",...,"Stato":"S"}] becomes "5,A,...,S".
                    risposta = risposta.Replace("[{", "");
                    risposta = risposta.Replace("}]", "");
                    risposta = risposta.Replace("\"", "");
                    risposta = risposta.Replace("ID:", "");
                    risposta = risposta.Replace("Nome:", "");
                    risposta = risposta.Replace("Cognome:", "");
                    risposta = risposta.Replace("Cellulare:", "");
                    risposta = risposta.Replace("CreditoResiduo:", "");
                    risposta = risposta.Replace("VisualizzaImportoCreditoResiduo:", "");
                    risposta = risposta.Replace("SaldoPunti:", "");
                    risposta = risposta.Replace("VisualizzaSaldoPunti:", "");
                    risposta = risposta.Replace("Foto:", "");
                    risposta = risposta.Replace("Stato:", "");
                    // Each step takes the text before the next comma and drops it from risposta. A
                    // reply with fewer than nine commas makes IndexOf return -1 and Substring
                    // throw. A value that itself contains a comma shifts every later field.
                    int virgola = risposta.IndexOf(",");
                    string id = risposta.Substring(0, virgola);
                    // The ID is saved to Preferences before the comparison below.
                    // App.ID_ClienteNeutro still holds the previous customer at this point.
                    Preferences.Set("IDClienteNeutro", id);
                    // A different customer clears the barber and current-customer IDs, so the
                    // previous account's context is not carried over.
                    if (id != App.ID_ClienteNeutro)
                    {
                        App.ID_Barbiere = "";
                        App.IDClienteCorrente = "";
                    }
                    App.ID_ClienteNeutro = id;
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string nome = risposta.Substring(0, virgola);
                    // The login counts as done from here, even if the steps below return early
                    // (for example on a cancelled phone choice).
                    App.GiaLoggatoCliente = true;
                    Preferences.Set("GiaLoggatoCliente", true);
                    Preferences.Set("Nome", nome);
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string cognome = risposta.Substring(0, virgola);
                    Preferences.Set("Cognome", cognome);
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string ncell = risposta.Substring(0, virgola);
                    Preferences.Set("NCellulareUtenteLoggato", ncell);
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string credito = risposta.Substring(0, virgola);
                    App.PortafoglioElettronico = credito;
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string creditovisibile = risposta.Substring(0, virgola);
                    App.VisualizzaPortafoglioElettronico = creditovisibile;
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string puntieuro = risposta.Substring(0, virgola);
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string puntivisibile = risposta.Substring(0, virgola);
                    // The points balance is exposed only when its visibility flag is "X".
                    // Otherwise it is cleared.
                    if (puntivisibile == "X")
                    {
                        App.SaldoPuntiCliente = puntieuro;
                    }
                    else
                    {
                        App.SaldoPuntiCliente = "";
                    }
                    risposta = risposta.Substring(virgola + 1);
                    virgola = risposta.IndexOf(",");
                    string foto = risposta.Substring(0, virgola);
                    Preferences.Set("FotoUtenteLoggato", foto);
                    risposta = risposta.Substring(virgola + 1);
                    string stato = risposta;
                    // "S" marks registration complete and "N" marks it taken in charge. An empty
                    // state clears it. Any other value leaves App.StatoRegistrazione as it was and
                    // is saved to Preferences unchanged.
                    switch (stato)
                    {
                        case "":
                            App.StatoRegistrazione = "";
                            break;
                        case "S":
                            App.StatoRegistrazione = App.StatoRegistrazioneCompletata;
                            break;
                        case "N":
                            App.StatoRegistrazione = App.StatoPresaInCarico;
                            break;
                    }
                    Preferences.Set("StatoNCellulareUtenteLoggato", App.StatoRegistrazione);
                    // The entered phone number and password become the session's. The phone number
                    // may be replaced below by the account's own number.
                    App.NCellulareUtenteLoggato = NCellulare;
                    App.PasswordUtenteLoggato = Password;
                    // The password is stored locally, so the biometric login in GoID can reuse it.
                    await Helpers.ScriviLeggiDatiLocali.ScriviPassword(Password);
                    // Only a completed registration reaches the root page. The taken-in-charge
                    // state goes back into registration instead.
                    if (App.StatoRegistrazione == App.StatoRegistrazioneCompletata)
                    {
                        if (string.IsNullOrEmpty(emailDaAltroProvider))
                        {
                            // When phone checks are skipped, the form's number is unreliable, so
                            // the account's number is adopted.
                            if (NoControlloCellulare == true)
                            {
                                NCellulare = ncell;
                                App.NCellulareUtenteLoggato = ncell;
                            }
                            else
                            {
                                // If the typed number differs from the account's, the user chooses
                                // between the two. Matching numbers go straight to the root page.
                                if (NCellulare != ncell)
                                {
                                    var result = "";
                                    if (App.LinguaUtilizzata == "it")
                                    {
                                        result = await Prism.PrismApplicationBase.Current.MainPage.DisplayActionSheet("Attenzione!\r\nl'account inserito é associato a un altro cellulare.\r\nCosa vuoi fare?", "Annulla", null, "Imposta come cellulare principale quello inserito nella schermata di login", "Continua con il cellulare salvato nell'account");
                                    }
                                    if (App.LinguaUtilizzata == "en")
                                    {
                                        result = await Prism.PrismApplicationBase.Current.MainPage.DisplayActionSheet("Attention!\r\nthe inserted account is associated to another phone number.\r\nWhat do you want to do?", "Cancel", null, "Use the phone number I entered in the login page", "Continue with phone number stored on my account");
                                    }
                                    if (App.LinguaUtilizzata == "fr")
                                    {
                                        result = await Prism.PrismApplicationBase.Current.MainPage.DisplayActionSheet("Attention!\r\nle compte inséré est associé à un autre numéro de téléphone.\r\nQue veux-tu faire?", "Cancelon", null, "Fixez comme téléphone principal celui saisi dans l'écran de connexion", "Continuez avec le téléphone enregistré sur le compte");
                                    }
                                    // The choice is recognised by the start of the localized
                                    // button text. For example, "Use the phone..." sets imposta,
                                    // while "Continua..." and "Continuez..." match "Continu". With
                                    // an app language other than it, en or fr, no sheet is shown,
                                    // result stays "" and the method returns.
                                    bool imposta = result.StartsWith("Imposta") || result.StartsWith("Use") || result.StartsWith("Fixez");
                                    if (imposta || result.StartsWith("Continu"))
                                    {
                                        if (imposta)
                                        {
                                            App.NCellulareUtenteLoggato = NCellulare;
                                        }
                                        else
                                        {
                                            NCellulare = ncell;
                                            App.NCellulareUtenteLoggato = ncell;
                                        }
                                    }
                                    else
                                    {
                                        // Cancel, or an unrecognised reply, stops here without
                                        // navigating. The login data above is already stored.
                                        return;
                                    }
                                }
                            }
                        }
                        // The navigation task is not awaited.
                        this._navigationService.GoBackToRootAsync();
                        return;
                    }
                    else
                    {
                        // Taken-in-charge accounts are sent back into registration with the phone
                        // checks and the password notice skipped. Name and surname checks are
                        // skipped when the login reply had them empty.
                        if (App.StatoRegistrazione == App.StatoPresaInCarico)
                        {
                            bool isVisibleEmail = false;
                            bool noControlloNome = false;
                            bool noControlloCognome = false;
                            if (string.IsNullOrEmpty(Email1))
                            {
                                // isVisibleEmail is computed but not passed on.
                                // InizioRegistrazione reads the IsVisibleEmail property instead.
                                isVisibleEmail = true;
                            }
                            if (string.IsNullOrEmpty(nome))
                            {
                                noControlloNome = true;
                            }
                            if (string.IsNullOrEmpty(cognome))
                            {
                                noControlloCognome = true;
                            }
                            await InizioRegistrazione(true, true, noControlloNome, noControlloCognome);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Links the logged-in customer to a barber through the backend, retrying network failures.
        /// WebException, HttpRequestException and TimeoutException trigger up to five retries,
        /// after waits of 2, 4, 8, 16 and 32 seconds (2^attempt), so a persistent outage takes
        /// about 62 seconds before giving up.
        /// </summary>
        private async Task<string> AssociaBarbiereCliente(int id_barbiere)
        {
            Analytics.TrackEvent("Login | AssociaBarbiereCliente");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
  .Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
  {
      return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
  });
            var result = await policy.ExecuteAndCaptureAsync(async () =>
            {
                return await AssociaBarbiereCliente2(id_barbiere);
            });
            // When the last attempt still throws, ExecuteAndCaptureAsync captures the exception
            // and Result is null, which becomes "".
            return result.Result ?? "";
        }

        /// <summary>
        /// Performs one request. Network exceptions escape to the retry policy, while any other
        /// failure shows an alert and yields "".
        /// </summary>
        private async Task<string> AssociaBarbiereCliente2(int id_barbiere)
        {
            // IsWaiting is set and cleared on each attempt, so between retries the busy indicator
            // is off.
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/AssociaBarbiereCliente";
                    // The function key is fetched inside the try, so an error while fetching it is
                    // handled like a request error.
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "id_clienteneutro", App.ID_ClienteNeutro.ToString() },
                            { "id_barbiere", id_barbiere.ToString() }
                        };
                    var json = JsonConvert.SerializeObject(info);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync($"{url}", content);
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e) when (!(e is WebException || e is HttpRequestException || e is TimeoutException))
            {
                // The filter lets the three network exception types pass through uncaught, so the
                // retry policy in AssociaBarbiereCliente sees them.
                error = e;
            }
            finally
            {
                // Runs on every path, including the network exceptions that skip the catch.
                IsWaiting = false;
            }
            if (error != null)
            {
                Analytics.TrackEvent("Login2 | AssociaBarbiereCliente2 | KO");
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AssociaCliente, AppResources.AssociaClienteMsg, AppResources.AlertOK);
                return "";
            }
            else
            {
                return risultato;
            }
        }

        /// <summary>
        /// Sends the login with the same retry behaviour as AssociaBarbiereCliente. An empty string
        /// means every attempt failed.
        /// </summary>
        private async Task<string> Login()
        {
            Analytics.TrackEvent("Login | Login");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
  .Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
  {
      return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
  });
            var result = await policy.ExecuteAndCaptureAsync(async () =>
            {
                return await Login2();
            });
            return result.Result ?? "";
        }

        /// <summary>
        /// Posts the credentials and returns the raw reply text for FaiLogin to parse. Unlike
        /// AssociaBarbiereCliente2, a non-network failure here returns "" without an alert.
        /// </summary>
        private async Task<string> Login2()
        {
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/LoginCliente";
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "prefissoncellulare", PrefissoScelto },
                            { "password", Password }
                        };
                    // Exactly one identifier is sent: the phone number for a normal login, or the
                    // provider's email after a social sign-in.
                    if (string.IsNullOrEmpty(emailDaAltroProvider))
                    {
                        info.Add("ncellulare", NCellulare);
                    }
                    else
                    {
                        info.Add("email", emailDaAltroProvider);
                    }
                    info.Add("nomeapp", "Demo Barbershop");
                    // The custom app adds its barber ID, scoping the login to that barber.
                    if (App.ID_BarbiereAppPersonalizzata > 0)
                    {
                        info.Add("id_barbiere", App.ID_BarbiereAppPersonalizzata.ToString());
                    }
                    var json = JsonConvert.SerializeObject(info);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync($"{url}", content);
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e) when (!(e is WebException || e is HttpRequestException || e is TimeoutException))
            {
                error = e;
            }
            finally
            {
                IsWaiting = false;
            }
            if (error != null)
            {
                Analytics.TrackEvent("Login2 | Login | KO");
                return "";
            }
            else
            {
                return risultato;
            }
        }

        /// <summary>
        /// Form registration keeps every check active and shows the password-sent notice. The task
        /// is not awaited.
        /// </summary>
        public void Registra()
        {
            InizioRegistrazione(false, false, false, false);
        }

        /// <summary>
        /// Validates the form, checks the email is not already registered, then pushes the
        /// registration page. The customer is created when that page reports its saved values. The
        /// four flags turn off the phone checks, the password-sent notice, and the name and surname
        /// checks.
        /// </summary>
        private async Task InizioRegistrazione(bool NoControlloCellulare, bool NoAvvisoInvioPassword, bool NoControlloNome, bool NoControlloCognome)
        {
            // With phone checks on, both the prefix and the number must be filled in.
            if (NoControlloCellulare == false)
            {
                if (string.IsNullOrEmpty(PrefissoScelto))
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertPrefissoVuoto, AppResources.AlertOK);
                    return;
                }
                if (string.IsNullOrEmpty(NCellulare))
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertCellulareVuoto, AppResources.AlertOK);
                    return;
                }
            }
            if (NoControlloNome == false)
            {
                if (string.IsNullOrEmpty(Nome))
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertNomeVuoto, AppResources.AlertOK);
                    return;
                }
            }
            if (NoControlloCognome == false)
            {
                if (string.IsNullOrEmpty(Cognome))
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertCognomeVuoto, AppResources.AlertOK);
                    return;
                }
            }
            // When the email field is shown, an email is required and must not already be known.
            // Any non-empty reply from VerificaEmail1 counts as "already present".
            if (IsVisibleEmail == true)
            {
                if (string.IsNullOrEmpty(Email1))
                {
                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertEmailVuota, AppResources.AlertOK);
                    return;
                }
                else
                {
                    string esito = "";
                    esito = await VerificaEmail1(Email1);
                    if (esito != "")
                    {
                        await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertMessaggioEmailPresente, AppResources.AlertOK);
                        return;
                    }
                }
            }
            var logo = App.UriImmagineDiBase + "logo.png";
            // The page receives the localized texts and the logo built from App.UriImmagineDiBase.
            // It raises ValoriSalvati with the agreement choices.
            var page = new RegistrazioneRenderer(AppResources.CondizioniGenerali, AppResources.AccettoCondizioni, AppResources.RegistrazioneClienti, AppResources.AccettoPrivacy, logo);
            // Completes only in the success branch. After a failed creation or a refused
            // agreement, the user stays on the page and can save again, and awaiting callers keep
            // waiting.
            var registrazioneEseguita = new TaskCompletionSource<bool>();
            // Runs each time the page saves. ComponiDescrizione must run first, because it
            // prepares Descrizione, which CreaClienteN2 sends.
            page.ValoriSalvati += async (s, args) =>
            {
                IsWaiting = true;
                ComponiDescrizione();
                string esitoRegistrazione = "";
                if (!string.IsNullOrEmpty(App.ID_BarbiereAppPersonalizzata.ToString()))
                {
                    // Both the general conditions and the privacy agreement must be accepted.
                    // Otherwise only an alert is shown and no request is made.
                    if (args.Condizioni == true)
                    {
                        if (args.Privacy == true)
                        {
                            // CreaClienteN runs on a thread-pool thread. That is why every alert
                            // and navigation below goes through BeginInvokeOnMainThread.
                            var Inizio = Task.Run(async () =>
                            {
                                esitoRegistrazione = await CreaClienteN();
                            });

                            await Inizio;
                            // "" means the request failed after retries. "KO" is the backend's own
                            // failure reply. Both show the registration-failed alert.
                            if (esitoRegistrazione == "" || esitoRegistrazione == "KO")
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.RegistrazioneFallita, AppResources.RegistrazioneNonEseguita, AppResources.AlertOK);
                                });
                            }
                            else
                            {
                                // The reply is read as JSON and compared by its text. "^Errore"
                                // and "^FK" get their own alerts, and any other value counts as a
                                // successful registration.
                                var esitoLetto = JsonConvert.DeserializeObject(esitoRegistrazione);
                                switch (esitoLetto.ToString())
                                {
                                    case "^Errore":
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResources.RegistrazioneFallita, AppResources.RegistrazioneNonEseguita, AppResources.AlertOK);
                                            return;
                                        });
                                        break;
                                    case "^FK":
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResources.FunctionKeyRegistrazione, AppResources.FunctionKeyRegistrazioneMsg, AppResources.AlertOK);
                                            return;
                                        });
                                        break;
                                    // On success the notice depends on whether an email was given,
                                    // and it is skipped when NoAvvisoInvioPassword is set.
                                    default:
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            if (string.IsNullOrEmpty(Email1))
                                            {
                                                if (NoAvvisoInvioPassword == false)
                                                {
                                                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.RegistrazioneClienti, AppResources.RegistrazioneMsgCelllulare, AppResources.AlertOK);
                                                }
                                            }
                                            else
                                            {
                                                if (NoAvvisoInvioPassword == false)
                                                {
                                                    await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.RegistrazioneClienti, AppResources.RegistrazioneMsgEmail, AppResources.AlertOK);
                                                }
                                            }
                                            // From the first page the flow returns to the root.
                                            // Otherwise it opens the service sign-up page with the
                                            // phone number, prefix and email just used.
                                            if (SonoInFirstPage == true)
                                            {
                                                this._navigationService.GoBackToRootAsync();
                                            }
                                            else
                                            {
                                                var navigationParams = new NavigationParameters
                                {
                                    { "NCellulare", NCellulare },
                                    { "prefissoncellulare", PrefissoScelto },
                                    { "email", Email1 }
                                };
                                                await this._navigationService.NavigateAsync(nameof(AggiungiIscrizioneServizio), navigationParams);
                                            }
                                            // Releases the await at the end of
                                            // InizioRegistrazione, and with it a waiting caller
                                            // such as OnAuthenticate.
                                            registrazioneEseguita.TrySetResult(true);
                                        });
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // The busy flag is cleared here because no request ran in this branch.
                            IsWaiting = false;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertAccordiPrivacy, AppResources.AlertOK);
                            });
                        }
                    }
                    else
                    {
                        IsWaiting = false;
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AlertCampiVuoti, AppResources.AlertAccordiCondizioni, AppResources.AlertOK);
                        });
                    }
                }
            };
            if (SonoInFirstPage == true)
            {
                await Application.Current.MainPage.Navigation.PushAsync(page);
            }
            else
            {
                await Application.Current.MainPage.Navigation.PushAsync(page);
            }
            // Keeps the caller waiting until the success branch sets the result.
            await registrazioneEseguita.Task;
        }

        /// <summary>
        /// Creates the customer with the same retry behaviour as AssociaBarbiereCliente. An empty
        /// string means every attempt failed.
        /// </summary>
        private async Task<string> CreaClienteN()
        {
            Analytics.TrackEvent("Registra | CreaClienteN");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
  .Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
  {
      return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
  });
            var result = await policy.ExecuteAndCaptureAsync(async () =>
            {
                return await CreaClienteN2();
            });
            return result.Result ?? "";
        }

        /// <summary>
        /// Builds the creation request from the form and from any social sign-in data, and returns
        /// the raw reply.
        /// </summary>
        private async Task<string> CreaClienteN2()
        {
            Analytics.TrackEvent("Registra | CreaClienteN2");
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/CreaClienteNeutro";
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "prefissoncellulare", PrefissoScelto },
                            { "ncellulare", NCellulare },
                            { "descrizione", Descrizione },
                            { "nomeapp", "Demo Barbershop" }
                        };
                    // The email is sent only when the email field is visible, which matches the
                    // check in InizioRegistrazione.
                    if (this.IsVisibleEmail == true)
                    {
                        info.Add("email", Email1);
                    }
                    // The custom app adds its barber ID along with "X" for visualizzancellulare.
                    if (App.ID_BarbiereAppPersonalizzata > 0)
                    {
                        info.Add("id_barbiere", App.ID_BarbiereAppPersonalizzata.ToString());
                        info.Add("visualizzancellulare", "X");
                    }
                    // Provider fields set by OnAuthenticate are sent only when non-empty. They
                    // stay on the instance, so a later registration in the same view model sends
                    // them again.
                    if (string.IsNullOrEmpty(facebookID) == false)
                    {
                        info.Add("facebookID", facebookID);
                    }
                    if (string.IsNullOrEmpty(facebookPhotoURL) == false)
                    {
                        info.Add("facebookPhotoURL", facebookPhotoURL);
                    }
                    if (string.IsNullOrEmpty(appleUserID) == false)
                    {
                        info.Add("appleUserID", appleUserID);
                    }
                    var json = JsonConvert.SerializeObject(info);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync($"{url}", content);
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e) when (!(e is WebException || e is HttpRequestException || e is TimeoutException))
            {
                error = e;
            }
            finally
            {
                IsWaiting = false;
            }
            if (error != null)
            {
                Analytics.TrackEvent("Registra | CreaClienteN2 | KO");
                return "";
            }
            else
            {
                return risultato;
            }
        }

        /// <summary>
        /// Looks up an email with the same retry behaviour as AssociaBarbiereCliente. Callers treat
        /// "" as "unknown email", and also get "" when every attempt failed.
        /// </summary>
        private async Task<string> VerificaEmail1(string email)
        {
            Analytics.TrackEvent("Login | VerificaEmail1");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
.Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
{
    return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
});
            var result = await policy.ExecuteAndCaptureAsync(async () =>
            {
                return await VerificaEmail2(email);
            });
            return result.Result ?? "";
        }

        /// <summary>
        /// Returns the backend's reply unchanged. OnAuthenticate uses a non-empty reply as the
        /// password, and InizioRegistrazione uses it as proof that the email exists.
        /// </summary>
        private async Task<string> VerificaEmail2(string email)
        {
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/VerificaEmail";
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "email", email }
                        };
                    var json = JsonConvert.SerializeObject(info);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync($"{url}", content);
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e) when (!(e is WebException || e is HttpRequestException || e is TimeoutException))
            {
                error = e;
            }
            finally
            {
                IsWaiting = false;
            }
            // A non-network error shows an alert and returns "". Callers then cannot tell it apart
            // from an email that is not registered.
            if (error != null)
            {
                Analytics.TrackEvent("Login | VerificaEmail2 | KO");
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AssociaCliente, AppResources.AssociaClienteMsg, AppResources.AlertOK);
                return "";
            }
            else
            {
                return risultato;
            }
        }

        /// <summary>
        /// Asks the backend for the email stored for an Apple user ID, with the same retry
        /// behaviour. It returns "" when none is found or every attempt failed.
        /// </summary>
        private async Task<string> RicavaEmailDaAppleUserID(string id)
        {
            Analytics.TrackEvent("Login | RicavaEmailDaAppleUserID");
            var policy = Policy.Handle<WebException>().Or<HttpRequestException>()
.Or<TimeoutException>().WaitAndRetryAsync(5, retryAttempt =>
{
    return TimeSpan.FromSeconds(Math.Pow(2, retryAttempt));//Back-off!
});
            var result = await policy.ExecuteAndCaptureAsync(async () =>
            {
                return await RicavaEmailDaAppleUserID2(id);
            });
            return result.Result ?? "";
        }

        /// <summary>
        /// Single attempt for RicavaEmailDaAppleUserID. The reply text is used directly as the
        /// email.
        /// </summary>
        private async Task<string> RicavaEmailDaAppleUserID2(string id)
        {
            IsWaiting = true;
            Exception error = null;
            string risultato = "";
            try
            {
                using (var client = new HttpClient())
                {
                    string url = App.IndirizzoSalonBackend + "/api/RicavaEmailDaAppleUserID";
                    client.DefaultRequestHeaders.Add("x-functions-key", await Helpers.LeggiInformazioniMancanti.RecuperaKey(url));

                    var info = new Dictionary<string, string>
                        {
                            { "id", id }
                        };
                    var json = JsonConvert.SerializeObject(info);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");
                    var response = await client.PostAsync($"{url}", content);
                    risultato = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e) when (!(e is WebException || e is HttpRequestException || e is TimeoutException))
            {
                error = e;
            }
            finally
            {
                IsWaiting = false;
            }
            if (error != null)
            {
                Analytics.TrackEvent("Login | RicavaEmailDaAppleUserID2 | KO");
                await Prism.PrismApplicationBase.Current.MainPage.DisplayAlert(AppResources.AssociaCliente, AppResources.AssociaClienteMsg, AppResources.AlertOK);
                return "";
            }
            else
            {
                return risultato;
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Sets up the page from the navigation parameters and decides whether the biometric button
        /// is shown. The button appears only when biometrics are available and both a phone number
        /// and a password are stored.
        /// </summary>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            this.IsWaiting = false;
            // Starts visible. The parameter check below may hide it, but the fingerprint checks at
            // the end set its final value in every case.
            this.IsVisibleTouchFaceID = true;

            // A phone number passed in, for example from another page, prefills the form.
            if (parameters.ContainsKey("NCellulare"))
            {
                this.NCellulare = (string)parameters["NCellulare"];
                this.IsVisibleTouchFaceID = false;
            }
            if (parameters.ContainsKey("prefissoncellulare"))
            {
                this.PrefissoScelto = (string)parameters["prefissoncellulare"];
            }
            else
            {
                // Without a passed prefix, the default follows the app language: "+39" for it,
                // "+44" for en, "+33" for fr. Any other language leaves PrefissoScelto as it was.
                if (App.LinguaUtilizzata == "it")
                {
                    PrefissoScelto = "+39";
                }
                else if (App.LinguaUtilizzata == "en")
                {
                    PrefissoScelto = "+44";
                }
                else if (App.LinguaUtilizzata == "fr")
                {
                    PrefissoScelto = "+33";
                }
            }
            if (parameters.ContainsKey("email"))
            {
                this.Email1 = (string)parameters["email"];
            }
            // SonoInFirstPage decides whether FaiLogin links a barber and where a successful
            // registration navigates.
            if (parameters.ContainsKey("_sonoInFirstPage"))
            {
                this.SonoInFirstPage = (bool)parameters["_sonoInFirstPage"];
            }
            if (App.ID_BarbiereAppPersonalizzata > 0)
            {
                this.IsVisibleEmail = true;
            }
            else
            {
                this.IsVisibleEmail = false;
            }
            this.IsVisibleEmail = true;
            // When biometrics are unavailable, the button is hidden and the stored credentials are
            // not read.
            if (!await CrossFingerprint.Current.IsAvailableAsync(true))
            {
                this.IsVisibleTouchFaceID = false;
                return;
            }
            else
            {
                string nc = "";
                string pp = "";
                nc = await Helpers.ScriviLeggiDatiLocali.LeggiNCellulare();
                pp = await Helpers.ScriviLeggiDatiLocali.LeggiPassword();
                if (nc == null)
                {
                    nc = "";
                }
                if (pp == null)
                {
                    pp = "";
                }
                // The button is shown only when both stored values are non-empty, matching the
                // check in GoID.
                if (nc != "" && pp != "")
                {
                    this.IsVisibleTouchFaceID = true;
                    bool iPhoneX = false;
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        string vers = DeviceInfo.Model;
                        // These model identifiers get the "FaceID" label and all other devices get
                        // "TouchID". Both use the same image.
                        if ((vers == "iPhone10,3" || vers == "iPhone10,6" || vers == "iPhone11,2" || vers == "iPhone11,4" || vers == "iPhone11,6" || vers == "iPhone11,8"))
                        {
                            iPhoneX = true;
                        }
                    }
                    if (iPhoneX == true)
                    {
                        this.Immagine = "resource://TeldeVex.Resources.touch.svg";
                        this.TestoFaceID = "FaceID";
                    }
                    else
                    {
                        this.Immagine = "resource://TeldeVex.Resources.touch.svg";
                        this.TestoFaceID = "TouchID";
                    }
                }
                else
                {
                    this.IsVisibleTouchFaceID = false;
                }
            }
        }
    }
}
