/*
 * Validates the phone number and six-digit PIN typed on the login page, calls Login and, when the
 * reply contains OK, splits it on '|' to read client and barber fields, stores them locally and
 * navigates. Each failed check shows its own alert and shakes its field, so several alerts can
 * appear one after another, while the OKDATI flag keeps the server call from running. When the app
 * is tied to one barber (App.ID_BarbiereAppPersonalizzata > 0) and the reply names another, the
 * client is associated with that barber first and the parsed values are replaced. Only an
 * associated client reaches /MainPage; a rejected login vibrates and shows the reply.
 */
using TeldeVex.Helpers;
using TeldeVex.Resources;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TeldeVex.ViewModels
{
    public partial class FirstPageViewModel : BindableBase, IInitializeAsync
    {
        /// <summary>
        /// Metodo lanciato per iniziare il processo di login
        /// </summary>
        /// <param name="NoControlloCellulare">Se TRUE non viene fatto il controllo del cellulare</param>
        private async Task LoginCommandExe(bool NoControlloCellulare = false)
        {
            // Tracked before validation, so attempts rejected locally are counted too.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Login | FaiLogin");
            // Any failing check sets this to false and nothing sets it back, so one failure blocks
            // Login while the later checks still run and show their alerts.
            bool OKDATI = true;

            //***********************************************
            //CONTROLLO : VALORI INSERITI
            //***********************************************
            if (!NoControlloCellulare)
            {
                // Reached only when NoControlloCellulare is false; with true the phone number is
                // not checked at all, but the PIN still is.
                if (string.IsNullOrEmpty(NCellulare))
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgCellularePresente, AppResources.AlertOK);
                    // The shake marks the phone field. ShakeCommandPassword marks the PIN field.
                    ShakeCommandCellulare.Execute(null);
                    OKDATI = false;
                }

                // The length and digit checks run only when a number is present, since reading
                // Length on a null string would throw.
                if (OKDATI)
                {
                    // Accepts 9 or 10 characters: "12345678" (8) fails, "1234567890" passes. This
                    // check and the digit check are independent, so "12345abc" gets both alerts.
                    if (NCellulare.Length < 9 || NCellulare.Length > 10)
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgCifreCellulare, AppResources.AlertOK);
                        ShakeCommandCellulare.Execute(null);
                        OKDATI = false;
                    }

                    if (NCellulare.All(char.IsDigit) == false)
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgSoloCifreCellulare, AppResources.AlertOK);
                        ShakeCommandCellulare.Execute(null);
                        OKDATI = false;
                    }
                }
            }

            // The PIN is checked whatever the value of NoControlloCellulare.
            if (string.IsNullOrEmpty(Password))
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertPassword, AppResources.AlertOK);
                ShakeCommandPassword.Execute(null);
                OKDATI = false;
            }
            else
            {
                // Exactly six characters: "12345" fails here, while "12a456" passes the length
                // check but fails the digit check below.
                if (Password.Length != 6)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertPasswordNCifre, AppResources.AlertOK);
                    ShakeCommandPassword.Execute(null);
                    OKDATI = false;
                }

                if (Password.All(char.IsDigit) == false)
                {
                    await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertPasswordSoloNumeri, AppResources.AlertOK);
                    ShakeCommandPassword.Execute(null);
                    OKDATI = false;
                }
            }

            if (OKDATI)
            {
                // The reply is both the success marker and the payload; Contains accepts OK
                // anywhere in the string.
                string esito = await Login();
                if (esito.Contains("OK"))
                {
                    //Splitto per recuperare le informazioni
                    string[] Parametri = esito.Split('|');
                    // Index 0 is skipped and fields are read by position from 1, MIPARAM moving on
                    // by one per field; a shorter reply leaves the later values at 0 or "".
                    // Example: "OK|15|7|1|3|Name" gives client 15, client-at-barber 7, associated
                    // 1, chosen barber 3, name "Name", and empty GUIDs and PayPal ID.
                    int MIPARAM = 1;


                    int _IDCliente = 0;
                    int _barbiereAssociato = 0;
                    int _barberScelto = 0;
                    int _IDBarbiere = 0;
                    string _nomebarbiere = "";
                    string _guidcliente = "";
                    string _guidbarbiere = "";
                    string _IDPayPal = "";


                    //IDCliente
                    if (Parametri.Length > MIPARAM)
                    {
                        // A non-numeric field leaves the value at 0.
                        int.TryParse(Parametri[MIPARAM], out _IDCliente);
                        MIPARAM++;
                    }
                    //ID cliente presso il barbiere
                    if (Parametri.Length > MIPARAM)
                    {
                        int.TryParse(Parametri[MIPARAM], out _IDBarbiere);
                        MIPARAM++;
                    }
                    //Barbiere associato (1 = associato)
                    if (Parametri.Length > MIPARAM)
                    {
                        int.TryParse(Parametri[MIPARAM], out _barbiereAssociato);
                        MIPARAM++;
                    }
                    //IDBarbiere (Se il cliente vuol cambiare Barber)
                    if (Parametri.Length > MIPARAM)
                    {
                        int.TryParse(Parametri[MIPARAM], out _barberScelto);
                        MIPARAM++;
                    }

                    //NomeBarbiere
                    if (Parametri.Length > MIPARAM)
                    {
                        _nomebarbiere = Parametri[MIPARAM];
                        MIPARAM++;
                    }

                    //Verifica GUID
                    if (Parametri.Length > MIPARAM)
                    {
                        _guidcliente = Parametri[MIPARAM];
                        MIPARAM++;
                    }

                    //GUIDBarbiere
                    if (Parametri.Length > MIPARAM)
                    {
                        _guidbarbiere = Parametri[MIPARAM];
                        MIPARAM++;
                    }

                    //Codice se l'utente ha fatto richiesta per cancellazione
                    if (Parametri.Length > MIPARAM)
                    {
                        // This field is not read, but its slot is consumed so the PayPal ID is
                        // taken from the next position.
                        MIPARAM++;
                    }

                    //IDPayPal
                    if (Parametri.Length > MIPARAM)
                    {
                        _IDPayPal = Parametri[MIPARAM];
                        MIPARAM++;
                    }

                    // The client ID and GUID are stored whether or not a barber is associated; the
                    // device token is registered only when one is present.
                    await ScriviLeggiDatiLocali.ScriviID_ClienteNeutro(_IDCliente);
                    if (!string.IsNullOrEmpty(App.TokenFCM))
                    {
                        App.AddDeviceUser(App.TokenFCM);
                    }

                    await ScriviLeggiDatiLocali.ScriviGUID_ClienteNeutro(_guidcliente);
                    await ScriviLeggiDatiLocali.ScriviNCellulare(NCellulare);
                    await ScriviLeggiDatiLocali.ScriviPassword(Password);

                    // A different or missing barber in the reply triggers association with the
                    // app's own barber.
                    if (App.ID_BarbiereAppPersonalizzata > 0 && _barberScelto != App.ID_BarbiereAppPersonalizzata)
                    {
                        string risultato = await AssociaBarbiereCliente(App.ID_BarbiereAppPersonalizzata);
                        // If association does not return OK, the values parsed from the login
                        // reply are kept.
                        if (risultato.Contains("OK"))
                        {
                            // Skips the first three characters, so a reply such as "OK|42" yields
                            // 42.
                            int.TryParse(risultato.Substring(3), out _IDBarbiere);
                            _guidbarbiere = await Helpers.LeggiInformazioniMancanti.LeggiGUIDBarbiere();
                            _barberScelto = App.ID_BarbiereAppPersonalizzata;
                            _barbiereAssociato = 1;
                            await Helpers.LeggiInformazioniMancanti.LeggiNomeBarbiere();
                            _nomebarbiere = Settings.NomeBarbiere;
                        }
                    }

                    // The only path to MainPage; note that _IDBarbiere, the client's ID at the
                    // barber, is the value stored as ID_Cliente.
                    if (_barbiereAssociato == 1)
                    {
                        await ScriviLeggiDatiLocali.ScriviID_Barbiere(_barberScelto);
                        await ScriviLeggiDatiLocali.ScriviGUID_Barbiere(_guidbarbiere);
                        await ScriviLeggiDatiLocali.ScriviID_Cliente(_IDBarbiere);
                        await ScriviLeggiDatiLocali.ScriviPayPalID(_IDPayPal);
                        Settings.NomeBarbiere = _nomebarbiere;
                        // The leading slash makes Prism replace the navigation stack, so the user
                        // cannot go back to the login page.
                        await _navigationService.NavigateAsync("/MainPage");
                    }
                    else
                    {
                        // Not associated: only an app tied to one barber reloads FirstPage with a
                        // refresh flag; otherwise the page stays as it is with no message.
                        var parametri = new NavigationParameters { { "refresh", true } };

                        if (App.ID_BarbiereAppPersonalizzata > 0)
                        {
                            await _navigationService.NavigateAsync("FirstPage", parametri);
                        }
                    }
                }
                else
                {
                    // The rejected reply is shown to the user verbatim as the alert text.
                    Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Login | Login | NON VALIDO");
                    Xamarin.Essentials.Vibration.Vibrate();
                    await Application.Current.MainPage.DisplayAlert(AppResources.AlertLoginClienteWithTouch, esito, AppResources.AlertOK);
                }
            }
        }
    }
}
