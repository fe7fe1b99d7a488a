/*
 * Exercises the first page's sign-in paths on a freshly started app: phone and PIN, registration,
 * password recovery, prefix choice, fingerprint, and Google sign-in through WebAuthenticator,
 * checking the alerts shown, the page reached and the identifiers kept. Controls are found by
 * name; Tocca sends a click and Scrivi sets the text of any InputView. Alert builds the text an
 * alert is expected to appear as, so AttendiMostrato can match it. Tests that set static values
 * such as CrossFingerprint.Current or WebAuthenticator.Result reset them in finally blocks, so a
 * failing assertion does not leave them set for later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.Fingerprint;
using TeldeVex.Helpers;
using TeldeVex.Renderers;
using TeldeVex.Resources;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class LoginTests
    {
        /// <summary>Starts the app with nothing kept on the device: it shows FirstPage.</summary>
        static AppAvviata AvviaSenzaLogin(Action primaDellAvvio = null)
        {
            // primaDellAvvio runs before the app starts, so a test can put values on the device
            // first.
            var app = AppAvviata.Avvia(primaDellAvvio);
            app.AttendiPagina<FirstPage>();
            return app;
        }

        static void Tocca(AppAvviata app, string nome) => app.Trova<Button>(nome).SendClicked();

        /// <summary>
        /// Entry and Editor both derive from InputView, so one helper writes any text field.
        /// </summary>
        static void Scrivi(AppAvviata app, string nome, string testo) => app.Trova<InputView>(nome).Text = testo;

        /// <summary>
        /// For example, Alert("T", "M") gives "Alert: T | M".
        /// </summary>
        static string Alert(string titolo, string messaggio) => "Alert: " + titolo + " | " + messaggio;

        /// <summary>Fills the registration form, accepts conditions and privacy and taps its button.</summary>
        static void Registrati(AppAvviata app, string cellulare, string nome, string cognome, string email)
        {
            Scrivi(app, "EntryNCellulare", cellulare);
            Scrivi(app, "EntryNome", nome);
            Scrivi(app, "EntryCognome", cognome);
            Scrivi(app, "EntryEmail", email);
            app.Trova<Switch>("SwitchCondizioniGenerali").IsToggled = true;
            app.Trova<Switch>("SwitchPrivacy").IsToggled = true;
            Tocca(app, "BottoneRegistrazione");
        }

        /// <summary>
        /// The result is the password the backend holds for the email; an empty string means none,
        /// as the registration tests assert.
        /// </summary>
        static string PasswordDi(AppAvviata app, string email) =>
            app.ChiamaBackend("VerificaEmail", new Dictionary<string, string> { { "email", email } });


        [Fact]
        public void LoginConCellulareEPin()
        {
            using (var app = AvviaSenzaLogin())
            {
                // The fingerprint button is checked through its parent, which carries the
                // visibility.
                Assert.False(((View)app.Trova<Button>("BottoneID").Parent).IsVisible);
                Scrivi(app, "EntryPassword", "123456");
                Tocca(app, "BottoneLogin");
                // With no phone number the login stops at the missing-number alert.
                app.AttendiMostrato(Alert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgCellularePresente));

                Scrivi(app, "EntryNCellulare", "3331234567");
                Scrivi(app, "EntryPassword", "654321");
                Tocca(app, "BottoneLogin");
                // A wrong PIN for a known number shows the message T1 and the app stays on
                // FirstPage.
                app.AttendiMostrato(Alert(AppResources.AlertLoginClienteWithTouch, "T1"));
                Assert.IsType<FirstPage>(app.PaginaCorrente);

                Scrivi(app, "EntryPassword", "123456");
                // The first try loses its connection: the login tries again.
                app.DaInterrompere.Add("/api/LoginCliente");
                Tocca(app, "BottoneLogin");
                app.AttendiPagina<MainPage>();
                // The ids are compared as one tuple: ID_Barbiere, ID_ClienteNeutro,
                // IDClienteCorrente.
                Assert.Equal(("1", "1", "101"), (App.ID_Barbiere, App.ID_ClienteNeutro, App.IDClienteCorrente));
                // The PIN is kept in the secure storage, not in plain preferences.
                Assert.False(Preferences.ContainsKey("PasswordUtenteLoggato"));
            }

            // A new start on the same device (the fixture starts with empty preferences: the barber the login kept is put back).
            int idBarbiere = ScriviLeggiDatiLocali.LeggiID_Barbiere().Result;
            // The barber id the login wrote is read back here and written before the second start,
            // which must open straight on MainPage.
            Assert.Equal(1, idBarbiere);
            using (var app = AppAvviata.Avvia(() => ScriviLeggiDatiLocali.ScriviID_Barbiere(idBarbiere)))
            {
                app.AttendiPagina<MainPage>();
            }
        }

        [Fact]
        public void LoginDiUnClienteSenzaBarbiereLoAssociaAlBarbiereDellApp()
        {
            using var app = AvviaSenzaLogin();
            // The customer is created without a barber id; after login the app's barber 1 is set
            // and the ids become 2 and 102.
            app.ChiamaBackend("CreaClienteNeutro", new Dictionary<string, string>
            {
                { "prefissoncellulare", "+39" }, { "ncellulare", "3401112223" }, { "descrizione", "Anna Bianchi" }, { "email", "anna@example.com" }
            });
            Scrivi(app, "EntryNCellulare", "3401112223");
            // The PIN is read from the backend by email, not fixed in the test.
            Scrivi(app, "EntryPassword", PasswordDi(app, "anna@example.com"));
            Tocca(app, "BottoneLogin");

            app.AttendiPagina<MainPage>();
            Assert.Equal(("1", "2", "102"), (App.ID_Barbiere, App.ID_ClienteNeutro, App.IDClienteCorrente));
            Assert.Equal("Barberia Modello", Settings.NomeBarbiere);
        }

        [Fact]
        public void PinNonDiSeiCifreNonParteIlLogin()
        {
            using var app = AvviaSenzaLogin();
            Scrivi(app, "EntryNCellulare", "3331234567");
            Scrivi(app, "EntryPassword", "12345");
            Tocca(app, "BottoneLogin");

            app.AttendiMostrato(Alert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertPasswordNCifre));
            // Nothing is kept: the stored barber id still reads 0.
            Assert.Equal(0, ScriviLeggiDatiLocali.LeggiID_Barbiere().Result);
            Assert.IsType<FirstPage>(app.PaginaCorrente);
        }

        [Fact]
        public void RegistrazioneDiUnNuovoCliente()
        {
            using var app = AvviaSenzaLogin();
            // luigi.verdi has no domain, so the email validation message is shown and no password
            // exists for the full address.
            Registrati(app, "3339876543", "Luigi", "Verdi", "luigi.verdi");
            app.AttendiMostrato(Alert(AppResources.Registrazione, AppResources.MsgValidazioneEmail));
            Assert.Equal("", PasswordDi(app, "luigi.verdi@example.com"));

            // The first page is kept so the fresh FirstPage the registration ends on can be told
            // apart from it.
            var primaPagina = app.PaginaCorrente;
            Scrivi(app, "EntryEmail", "luigi.verdi@example.com");
            // A quick second tap finds the button off while the registration runs.
            Tocca(app, "BottoneRegistrazione");
            Tocca(app, "BottoneRegistrazione");
            app.AttendiMostrato(Alert(AppResources.Registrazione, AppResources.RegistrazioneVerifica));

            app.Attendi(() => app.PaginaCorrente, p => p is FirstPage && p != primaPagina);
            // The new FirstPage comes back with the registered number and the +39 prefix filled
            // in.
            app.Attendi(() => (app.Trova<Entry>("EntryNCellulare").Text, app.Trova<Button>("BottonePrefisso").Text), campi => campi == ("3339876543", "+39"));
            Assert.Matches("^[0-9]{6}$", PasswordDi(app, "luigi.verdi@example.com"));
            // Two quick taps must register only once, so no already-registered message may appear.
            Assert.DoesNotContain(app.Mostrati, m => m.Contains("già registrato"));
        }

        [Fact]
        public void RegistrazioneDiUnNumeroGiaRegistratoMostraLaRispostaDelBackend()
        {
            using var app = AvviaSenzaLogin();
            Registrati(app, "3331234567", "Mario", "Rossi", "mario.bis@example.com");

            app.AttendiMostrato("Errore: il numero di cellulare");
            // The backend's reply is shown and no password is set for the new email.
            Assert.Equal("", PasswordDi(app, "mario.bis@example.com"));
        }

        [Fact]
        public void RecuperoPassword()
        {
            using var app = AvviaSenzaLogin();
            app.ChiamaBackend("CreaClienteNeutro", new Dictionary<string, string>
            {
                { "prefissoncellulare", "+39" }, { "ncellulare", "3401112223" }, { "descrizione", "Anna Bianchi" }, { "nomeapp", "Bottega Modello" }
            });

            Scrivi(app, "EntryNCellulare", "3401112");
            Tocca(app, "BottoneRecuperaPassword");
            app.AttendiMostrato(Alert(AppResources.AlertRecuperaPassword, AppResources.AlertMsgCifreCellulare));
            // Seven digits are refused with the digits alert and the request counter stays 0; a
            // full number raises it to 1 and the SMS message is shown.
            Assert.Equal(0, Settings.NumeroRichiestePassword);

            Scrivi(app, "EntryNCellulare", "3401112223");
            Tocca(app, "BottoneRecuperaPassword");
            app.AttendiMostrato(Alert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgRecuperoPswConSms));
            Assert.Equal(1, Settings.NumeroRichiestePassword);
        }

        [Fact]
        public void RecuperoPasswordDiUnNumeroConfermatoChiedeLEmail()
        {
            using var app = AvviaSenzaLogin();
            // The email prompt is answered with the customer's address; for this number recovery
            // goes by email rather than SMS.
            Platform.Piattaforma.RispostaPrompt = richiesta => "mario.rossi@example.com";
            Scrivi(app, "EntryNCellulare", "3331234567");
            Tocca(app, "BottoneRecuperaPassword");

            // Prompts appear as "Prompt: " plus their title.
            app.AttendiMostrato("Prompt: " + AppResources.RecuperoPasswordCliente);
            app.AttendiMostrato(Alert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgRecuperoPswConEmail));
        }

        [Fact]
        public void RecuperoPasswordDiUnNumeroSconosciuto()
        {
            using var app = AvviaSenzaLogin();
            Scrivi(app, "EntryNCellulare", "3409999999");
            Tocca(app, "BottoneRecuperaPassword");
            app.AttendiMostrato(Alert(AppResources.RecuperoPasswordCliente, AppResources.AlertMsgCellulareValido));
        }

        [Fact]
        public void SceltaDelPrefisso()
        {
            using var app = AvviaSenzaLogin();
            // The prefix starts at +39; searching fran leaves a single prefix, which selecting
            // turns the button into +33.
            app.Attendi(() => app.Trova<Button>("BottonePrefisso").Text, prefisso => prefisso == "+39");
            Tocca(app, "BottonePrefisso");

            // The dialog is the Content of the current ContentPage; the test goes on once it is a
            // DialogPrefissi.
            var dialogo = app.Attendi(() => (app.PaginaCorrente as ContentPage)?.Content, c => c is DialogPrefissi);
            ((Grid)dialogo).Children.OfType<SearchBar>().Single(s => s.IsVisible).Text = "fran";
            var viewModel = (DialogPrefissiViewModel)dialogo.BindingContext;
            // Assert.Single both checks that one prefix is left and returns it for the command.
            viewModel.SelectItemCommand.Execute(Assert.Single(viewModel.ListaPrefissi));

            app.Attendi(() => app.Trova<Button>("BottonePrefisso").Text, prefisso => prefisso == "+33");

            Tocca(app, "BottonePrefisso");
            dialogo = app.Attendi(() => (app.PaginaCorrente as ContentPage)?.Content, c => c is DialogPrefissi);
            ((DialogPrefissiViewModel)dialogo.BindingContext).CloseCommand.Execute();
            app.AttendiPagina<FirstPage>();
            Assert.Equal("+33", app.Trova<Button>("BottonePrefisso").Text);
        }

        [Fact]
        public void LoginConTouchIdEICredenzialiSalvate()
        {
            try
            {
                using var app = AvviaSenzaLogin(() =>
                {
                    // An available and recognized fingerprint plus a saved number and PIN let
                    // BottoneID sign in with no typing.
                    CrossFingerprint.Current.Available = true;
                    CrossFingerprint.Current.Recognized = true;
                    ScriviLeggiDatiLocali.ScriviNCellulare("3331234567");
                    ScriviLeggiDatiLocali.ScriviPassword("123456");
                });
                // The button is taken once its text reads TouchID.
                var bottone = app.Attendi(() => app.Trova<Button>("BottoneID"), b => b.Text == "TouchID");
                Assert.True(((View)bottone.Parent).IsVisible);
                bottone.SendClicked();
                app.AttendiPagina<MainPage>();
            }
            finally
            {
                CrossFingerprint.Current.Available = false;
                CrossFingerprint.Current.Recognized = false;
            }
        }

        [Fact]
        public void TouchIdNonRiconosciuto()
        {
            try
            {
                using var app = AvviaSenzaLogin(() =>
                {
                    // Recognized is left false, so the fingerprint check fails: the invalid-auth
                    // alert shows and no barber id is kept.
                    CrossFingerprint.Current.Available = true;
                    ScriviLeggiDatiLocali.ScriviNCellulare("3331234567");
                    ScriviLeggiDatiLocali.ScriviPassword("123456");
                });
                app.Attendi(() => app.Trova<Button>("BottoneID"), b => b.Text == "TouchID").SendClicked();
                app.AttendiMostrato(Alert(AppResources.AlertLoginClienteWithTouch, AppResources.AlertMsgInvalidAuth));
                Assert.Equal(0, ScriviLeggiDatiLocali.LeggiID_Barbiere().Result);
            }
            finally
            {
                CrossFingerprint.Current.Available = false;
            }
        }

        [Fact]
        public void AccessoConGoogle()
        {
            try
            {
                // The email arrives percent-encoded; sign-in must reach MainPage and the last URL,
                // unescaped, must end with Google|1.
                using var app = AvviaSenzaLogin(() => WebAuthenticator.Result = new WebAuthenticatorResult(new Dictionary<string, string>
                {
                    { "email", "mario.rossi%40example.com" }, { "givenName", "Mario" }, { "surName", "Rossi" }
                }));
                Tocca(app, "BottoneGoogle");
                app.AttendiPagina<MainPage>();
                Assert.EndsWith("Google|1", Uri.UnescapeDataString(WebAuthenticator.LastUrl.ToString()));
            }
            finally
            {
                WebAuthenticator.Result = null;
            }
        }

        [Fact]
        public void AccessoConGoogleDiUnNuovoClienteApreLaRegistrazione()
        {
            try
            {
                using var app = AvviaSenzaLogin(() => WebAuthenticator.Result = new WebAuthenticatorResult(new Dictionary<string, string>
                {
                    { "email", "nuovo@example.com" }, { "givenName", "Nuovo" }, { "surName", "Cliente" }
                }));
                // The view model is taken before the tap, while FirstPage is still the current
                // page.
                var vm = (FirstPageViewModel)app.PaginaCorrente.BindingContext;
                Tocca(app, "BottoneGoogle");
                var campi = ((StackLayout)app.AttendiPagina<RegistrazioneRenderer>().Content).Children;
                // The registration page keeps its switches in StackLayout rows; all of them are
                // turned on and its single Button sends the form.
                foreach (var interruttore in campi.OfType<StackLayout>().SelectMany(riga => riga.Children.OfType<Switch>()))
                {
                    interruttore.IsToggled = true;
                }
                campi.OfType<Button>().Single().SendClicked();

                // Registered, the customer is signed in.
                app.AttendiPagina<MainPage>();
                Assert.Matches("^[0-9]{6}$", PasswordDi(app, "nuovo@example.com"));
                // The name the registration sent.
                Assert.Equal("Nuovo Cliente", vm.Descrizione);
            }
            finally
            {
                WebAuthenticator.Result = null;
            }
        }

        [Fact]
        public void CondizioniGeneraliPrivacyEListinoDelBarbiere()
        {
            using var app = AvviaSenzaLogin();
            ((TapGestureRecognizer)app.Trova<Label>("LinkCondizioniGenerali").GestureRecognizers[0]).Command.Execute(null);
            app.AttendiPagina<CondizioniGenerali>();
            // PopAsync from each linked page must return to FirstPage.
            app.PaginaCorrente.Navigation.PopAsync();
            app.AttendiPagina<FirstPage>();

            ((TapGestureRecognizer)app.Trova<Label>("LinkPrivacy").GestureRecognizers[0]).Command.Execute(null);
            app.AttendiPagina<Privacy>();
            app.PaginaCorrente.Navigation.PopAsync();
            app.AttendiPagina<FirstPage>();

            Tocca(app, "BottoneListino");
            var listino = (ListinoPrestazioniViewModel)app.AttendiPagina<ListinoPrestazioni>().BindingContext;
            // The barber's price list opens without a login.
            app.Attendi(() => listino.ListaDaVisualizzare, lista => lista != null && lista.Any(p => p.Descrizione == "Taglio"));
        }
    }
}
