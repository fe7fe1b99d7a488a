/*
 * Runs password recovery for the first page's view model and wires up its commands. The
 * constructor binds each command to a handler. The shake commands all send a property name through
 * MessagingCenter, so the view can animate the matching field. RecuperaPasswordCommandMethod
 * checks the mobile number and reads a request counter kept in Settings. Past the limit it opens a
 * support e-mail. Otherwise it checks whether the number is confirmed, may prompt for a reply
 * e-mail, and posts prefix, number and e-mail as JSON to the password service. The outcome is
 * shown in alerts and tracked in analytics, and IsWaiting is set around each remote call.
 */
using Acr.UserDialogs;
using FFImageLoading.Forms;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.Resources;
using TeldeVex.Views;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    public partial class FirstPageViewModel : BindableBase, IInitializeAsync
    {

        public IAsyncCommand RecuperaPasswordCommand { get; set; }


        public AsyncCommand LoginPasswordlessCommand { get; set; }
        public AsyncCommand RegistrazioneCommand { get; set; }

        private bool enableLoginPasswordlessButton = true;

        /// <summary>
        /// Both enable flags start true. Prism's SetProperty raises PropertyChanged only when the
        /// new value differs, so bound buttons refresh once per real change.
        /// </summary>
        public bool EnableLoginPasswordlessButton
        {
            get { return enableLoginPasswordlessButton; }
            set { SetProperty(ref enableLoginPasswordlessButton, value); }
        }


        private bool enableRegistrazioneButton = true;

        public bool EnableRegistrazioneButton
        {
            get { return enableRegistrazioneButton; }
            set { SetProperty(ref enableRegistrazioneButton, value); }
        }

        private NavigationMode NavigationMode;
        /// <summary>
        /// Each shake command ends in Scuoti with a property name taken via nameof, so renaming a
        /// property keeps the name the view receives in step with it. RegistrazioneCommand runs
        /// CreaCliente.
        /// </summary>
        public FirstPageViewModel(INavigationService navigationService, IDialogService dialogService)
        {
            _navigationService = navigationService;
            _dialogService = dialogService;
            ShakeCommandPassword = new DelegateCommand(ShakeAnimationPassword);
            ShakeCommandCellulare = new DelegateCommand(ShakeAnimationCellulare);

            RecuperaPasswordCommand = new AsyncCommand(RecuperaPasswordCommandMethod);

            LoginPasswordlessCommand = new AsyncCommand(LoginPasswordlessCommandMethod);
            RegistrazioneCommand = new AsyncCommand(CreaCliente);

            ShakeCommandCognome = new DelegateCommand(() => Scuoti(nameof(Cognome)));
            ShakeCommandNome = new DelegateCommand(() => Scuoti(nameof(Nome)));
            ShakeCommandDescrizione = new DelegateCommand(() => Scuoti(nameof(Descrizione)));
            ShakeCommandEmail = new DelegateCommand(() => Scuoti(nameof(Email1)));
            // The command's own Prefisso argument is ignored. The dialog always gets the current
            // PrefissoScelto under the key PrefissoScelto, and CloseDialogCallback handles
            // whatever the dialog returns.
            ShowDialogPrefissiCommand = new DelegateCommand<Prefisso>(prefisso => _dialogService.ShowDialog("DialogPrefissi", new DialogParameters { { "PrefissoScelto", PrefissoScelto } }, CloseDialogCallback));
        }

        /// <summary>
        /// True unless navigation hands in _sonoInFirstPage = false. While true, the registration page of a social
        /// sign-in is pushed on this page's stack and a registration returns to this page.
        /// </summary>
        public bool SonoInFirstPage { get; set; } = true;

        private void ShakeAnimationPassword()
        {
            Scuoti(nameof(Password));
        }

        private void ShakeAnimationCellulare()
        {
            Scuoti(nameof(NCellulare));
        }

        /// <summary>Asks the view to shake the field bound to this property.</summary>
        private void Scuoti(string proprieta)
        {
            // MessagingCenter delivers only to subscribers registered for this sender type and the
            // "Scuoti" message; with none subscribed, the call does nothing.
            MessagingCenter.Send(this, "Scuoti", proprieta);
        }

        /// <summary>Login with no PIN typed: the credentials kept on the device, once Touch/Face ID confirms.</summary>
        private Task LoginPasswordlessCommandMethod()
        {
            // GoID's result is not awaited, so the command hands back an already completed task at
            // once and does not wait on or observe GoID.
            GoID();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Validates the mobile number, then either offers a support e-mail once the limit is
        /// reached or asks the password service to resend the password, counting each request sent.
        /// Validation alerts can stack, so one tap may show two dialogs.
        /// </summary>
        public async Task RecuperaPasswordCommandMethod()
        {
            // Every tap is tracked, including taps that then fail validation.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Login | RecuperaPassword");
            bool ControlloCampi = true;

            // A null number gets only the "number required" alert. The length and digit checks sit
            // in the else branch because both dereference the number.
            if (NCellulare == null)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, AppResources.AlertMsgCellularePresente, AppResources.AlertOK);
                ShakeCommandCellulare.Execute(null);
                ControlloCampi = false;
            }
            else
            {
                // Fewer than 9 characters fails. An empty string fails here but passes the digit
                // check below, because All is true for an empty sequence. A value like "12ab"
                // fails both checks, so two alerts follow one another.
                if (NCellulare?.Length < 9)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, AppResources.AlertMsgCifreCellulare, AppResources.AlertOK);
                    ShakeCommandCellulare.Execute(null);
                    ControlloCampi = false;
                }

                // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                if (!NCellulare.All(char.IsDigit))
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, AppResources.AlertMsgSoloCifreCellulare, AppResources.AlertOK);
                    ShakeCommandCellulare.Execute(null);
                    ControlloCampi = false;
                }
            }

            // When this is true, the number is non-null, has at least 9 characters and holds only
            // digits.
            if (ControlloCampi)
            {
                // Requests 1 to 3 go to the service. From the 4th on, only the support e-mail is
                // offered. The counter rises only when a request is sent (below), so one that
                // stops for no connection or a cancelled prompt is not counted.
                if (Settings.NumeroRichiestePassword >= 3)
                {
                    var scriviAllAssistenza = await App.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, AppResources.AlertRichiesteMassimeRaggiunte, AppResources.Si, AppResources.No);

                    // Declining stops here.
                    if (scriviAllAssistenza == false)
                    {
                        return;
                    }

                    // The single support address sits in a list because EmailMessage.To takes a
                    // list. Both catch blocks below reuse its first entry as the alert text.
                    List<string> destinatari = new List<string>();
                    destinatari.Add("assistenza@support.example");
                    try
                    {
                        // Xamarin.Essentials throws FeatureNotSupportedException when no mail
                        // composer is available. Either way the customer is shown the support
                        // address to write to.
                        await Email.ComposeAsync(new EmailMessage
                        {
                            Subject = AppResources.RecuperoPasswordCliente,
                            Body = AppResources.PrimoMsgRecuperoPassword + PrefissoScelto + NCellulare + AppResources.SecondoMsgRecuperoPassword,
                            To = destinatari
                        });
                    }
                    catch (FeatureNotSupportedException)
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, destinatari[0], AppResources.AlertOK);
                    }
                    catch (Exception)
                    {
                        // Some other exception occurred
                        await Application.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, destinatari[0], AppResources.AlertOK);
                    }
                }
                else
                {
                    // The connection is checked before any remote call. Without one, the customer
                    // sees the internet alert and the counter stays unchanged.
                    if (NetworkCheck.IsInternet())
                    {
                        // Applies the same rule as the validation above, with "at least 9" written
                        // as "more than 8".
                        if (NCellulare.Length > 8 && NCellulare.All(char.IsDigit))
                        {
                            string EmailContatto = "";
                            bool PromptComunicaEmail;

                            // IsWaiting covers only the confirmation lookup and is cleared before
                            // the prompt, so the busy state does not sit over the dialog.
                            IsWaiting = true;

                            bool NCellulareConfermato = await LeggiInformazioniMancanti.LeggiNCellulareConfermato(NCellulare);

                            IsWaiting = false;

                            // A confirmed number must also supply a reply e-mail. Cancelling,
                            // leaving it blank or typing an invalid address sets
                            // PromptComunicaEmail false, so nothing is sent and nothing is
                            // counted. An unconfirmed number goes straight to sending with no
                            // e-mail, which later selects the SMS success text.
                            if (NCellulareConfermato)
                            {
                                PromptResult EmailInserita = await UserDialogs.Instance.PromptAsync(new PromptConfig
                                {
                                    InputType = InputType.Email,
                                    OkText = AppResources.MsgRecupera,
                                    CancelText = AppResources.MsgAnnulla,
                                    IsCancellable = true,
                                    Message = AppResources.MsgRecuperaLungo,
                                    Title = AppResources.RecuperoPasswordCliente,
                                    Text = ""
                                });

                                if (EmailInserita.Ok && !string.IsNullOrWhiteSpace(EmailInserita.Text))
                                {
                                    EmailContatto = EmailInserita.Text;
                                    if (!Utility.IsValidEmail(EmailContatto))
                                    {
                                        await Application.Current.MainPage.DisplayAlert(AppResources.AlertRecuperaPassword, AppResources.MsgValidazioneEmail, AppResources.AlertOK);
                                        PromptComunicaEmail = false;
                                    }
                                    else
                                    {
                                        PromptComunicaEmail = true;
                                    }
                                }
                                else
                                {
                                    PromptComunicaEmail = false;
                                }
                            }
                            else
                            {
                                PromptComunicaEmail = true;
                            }

                            if (PromptComunicaEmail)
                            {
                                // The request is counted before the call, so a request that throws
                                // or returns a body without "OK" still uses one of the three
                                // attempts.
                                Settings.NumeroRichiestePassword = Settings.NumeroRichiestePassword + 1;
                                string resultJson = "";
                                Exception exception = null;

                                // Any exception from the key lookup, the post or the body read is
                                // caught and stored. That way IsWaiting is always reset below
                                // before an alert appears.
                                IsWaiting = true;

                                try
                                {
                                    using (var httpClient = new HttpClient())
                                    {

                                        var URLFunction = App.IndirizzoPasswordService + "/api/InviaPasswordCliente";

                                        var headerSms = httpClient.DefaultRequestHeaders;
                                        // The function key is looked up from the URL on every
                                        // request and sent in the x-functions-key header.
                                        var KeySms = await LeggiInformazioniMancanti.RecuperaKey(URLFunction);
                                        headerSms.Add("x-functions-key", KeySms);

                                        // Json.NET serialises this as a flat JSON object of string
                                        // pairs. The emailrisposta entry is present only when a
                                        // reply e-mail was given.
                                        Dictionary<string, string> parameters = new Dictionary<string, string>();
                                        parameters.Add("prefissoncellulare", PrefissoScelto);
                                        parameters.Add("ncellulare", NCellulare);
                                        parameters.Add("nomeapp", "Bottega Modello");

                                        if (!string.IsNullOrEmpty(EmailContatto))
                                        {
                                            parameters.Add("emailrisposta", EmailContatto);
                                        }

                                        HttpContent contentPost = new StringContent(JsonConvert.SerializeObject(parameters), Encoding.UTF8, "application/json");
                                        var response = await httpClient.PostAsync(string.Format(URLFunction), contentPost);
                                        // The HTTP status code is not examined. The body is read
                                        // whatever the status and judged only by its text below.
                                        resultJson = await response.Content.ReadAsStringAsync();
                                    }
                                }
                                catch (Exception ex)
                                {
                                    exception = ex;
                                }

                                IsWaiting = false;

                                if (exception != null)
                                {
                                    // A failed call is tracked and the customer told.
                                    Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Login | RecuperaPassword | KO");
                                    await Application.Current.MainPage.DisplayAlert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgInternet, AppResources.AlertOK);
                                }
                                else
                                {
                                    // Success means the body contains "OK" anywhere, compared
                                    // case-sensitively. Any other body, error text included, is
                                    // reported as an invalid number.
                                    if (resultJson.Contains("OK"))
                                    {
                                        // EmailContatto is non-empty only on the confirmed-number
                                        // path, so this chooses between the e-mail and the SMS
                                        // confirmation text.
                                        if (!string.IsNullOrEmpty(EmailContatto))
                                        {
                                            await Application.Current.MainPage.DisplayAlert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgRecuperoPswConEmail, AppResources.AlertOK);
                                        }
                                        else
                                        {
                                            await Application.Current.MainPage.DisplayAlert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgRecuperoPswConSms, AppResources.AlertOK);
                                        }
                                    }
                                    else
                                    {
                                        // The invalid-number outcome is tracked as its own event,
                                        // separate from the KO event for a failed call, and the
                                        // device vibrates before the alert.
                                        Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Login | RecuperaPassword | NON VALIDO");
                                        Vibration.Vibrate();
                                        await Application.Current.MainPage.DisplayAlert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgCellulareValido, AppResources.AlertOK);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Shown only if the number fails the length or digit rule at this
                            // point; nothing is sent or counted.
                            await Application.Current.MainPage.DisplayAlert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgCellulareValido, AppResources.AlertOK);
                        }
                    }
                    else
                    {
                        // No connection ends the flow here; the customer can retry once online
                        // without losing an attempt.
                        await Application.Current.MainPage.DisplayAlert(AppResources.Internet, AppResources.AlertMsgInternet, AppResources.AlertOK);
                    }
                }
            }
        }
    }
}
