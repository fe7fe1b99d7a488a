/*
 * Drives the started app through its price lists, the cart and the recipient form by setting
 * control values, sending clicks and taps and executing commands, then checks view-model state and
 * what the backend returns. The static helpers work together: Tutti flattens an element into
 * itself plus its descendants, Trova picks the first element of a type that passes an optional
 * condition, and Tocca fires the TapGestureRecognizers of a view. List rows are not taken from a
 * rendered list; Riga builds one from the list's ItemTemplate, binds it to the item and parents it
 * to the list, so a tap on it goes through the same recognizers and behaviors. Tests that need a
 * signed-in customer start through AvviaConCliente and open pages through Apri.
 */
using System.Collections.Generic;
using System.Linq;
using TeldeVex.Behaviors;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class ListiniTests
    {
        /// <summary>The app started with nothing stored, and the seed customer (Mario Rossi, at barber 1) logged in on FirstPage: it shows the home.</summary>
        static AppAvviata AvviaConCliente()
        {
            var app = AppAvviata.Avvia();
            app.AttendiPagina<FirstPage>();
            app.Trova<Entry>("EntryNCellulare").Text = "3331234567";
            app.Trova<Entry>("EntryPassword").Text = "123456";
            app.Trova<Button>("BottoneLogin").SendClicked();
            // Returning only once MainPage is shown lets Apri look up the home menu right away.
            app.AttendiPagina<MainPage>();
            return app;
        }

        /// <summary>Opens a page through its entry in the home's menu.</summary>
        static void Apri(AppAvviata app, string pagina)
        {
            var home = app.AttendiPagina<MainPage>();
            // The row is chosen by the Pagina of the MenuDrawer bound to it; First throws when no
            // row matches, so a wrong page name fails the test here.
            Tocca(home.FindByName<StackLayout>("StackLayoutMenu").Children.First(r => ((MenuDrawer)r.BindingContext).Pagina == pagina));
        }

        /// <summary>
        /// Query parameters that name the customer and barber in backend calls; tests that need
        /// more keys copy it into a new dictionary, so this shared one stays unchanged.
        /// </summary>
        static readonly Dictionary<string, string> Cliente = new Dictionary<string, string> { { "id_clienteneutro", "1" }, { "id_barbiere", "1" } };

        /// <summary>
        /// The element itself comes first, so Trova can match the page and a built row can be
        /// scanned together with its labels.
        /// </summary>
        static IEnumerable<Element> Tutti(Element elemento) => new[] { elemento }.Concat(elemento.Descendants());

        /// <summary>
        /// A null condition accepts every element of type T; First throws when nothing matches,
        /// which turns a missing control into a test failure.
        /// </summary>
        static T Trova<T>(Page pagina, System.Func<T, bool> condizione = null) where T : Element =>
            Tutti(pagina).OfType<T>().First(e => condizione == null || condizione(e));

        /// <summary>A tap on the view: its gesture recognizers and those of its ViewTappedButtonBehavior.</summary>
        static void Tocca(View vista)
        {
            // ToList copies the recognizers first, so the loop does not walk a collection that a
            // tap might change; a view with no tap recognizer does nothing.
            foreach (var tocco in vista.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tocco.SendTapped(vista);
        }

        /// <summary>The row the list shows for the item, built by its template inside the list.</summary>
        static View Riga(ItemsView lista, object elemento)
        {
            var riga = (View)lista.ItemTemplate.CreateContent();
            riga.BindingContext = elemento;
            // Setting Parent puts the row in the list's element tree, so anything that walks up
            // from the row reaches the list and its page.
            riga.Parent = lista;
            return riga;
        }

        [Fact]
        public void DallaFirstPageIlListinoDelBarbiereSiApreESiOrdina()
        {
            using var app = AppAvviata.Avvia();
            app.AttendiPagina<FirstPage>();
            app.Trova<Button>("BottoneListino").Command.Execute(null);

            var pagina = app.AttendiPagina<ListinoPrestazioni>();
            var vm = (ListinoPrestazioniViewModel)pagina.BindingContext;
            // The condition allows a null list, since the list may not be set yet when checking
            // starts.
            app.Attendi(() => vm.ListaDaVisualizzare, l => l?.Count == 3);
            Assert.Equal(new[] { "Barba", "Taglio", "Taglio e barba" }, vm.ListaDaVisualizzare.Select(p => p.Descrizione));
            // With the list sorted by name, index 1 is Taglio, whose row must show its duration as
            // 30 min.
            var riga = Riga(Trova<CollectionView>(pagina), vm.ListaDaVisualizzare[1]);
            Assert.Contains(Tutti(riga).OfType<Label>(), l => l.Text == "30 min.");

            // The sort option is the Grid bound to the Ordinamento named Durata; the condition
            // accepts any Grid found, so only the lookup matters.
            var durata = app.Attendi(() => Trova<Grid>(pagina, g => g.BindingContext is Ordinamento o && o.descrizione == "Durata"), g => true);
            Tocca(durata);

            Assert.Equal(new[] { "Taglio", "Barba", "Taglio e barba" }, vm.ListaDaVisualizzare.Select(p => p.Descrizione));
            // Opacity marks the chosen sort: 1 for the active option, 0.5 for the others.
            Assert.Equal(1, vm.ListaOrdinamenti.Single(o => o.descrizione == "Durata").Opacity);
            Assert.Equal(0.5, vm.ListaOrdinamenti.Single(o => o.descrizione == "Nome").Opacity);
        }

        [Fact]
        public void DalMenuIlListinoEQuelloDelBarbiereDelCliente()
        {
            using var app = AvviaConCliente();
            // Opened from the menu of a signed-in customer, the list still holds the three
            // services of barber 1.
            Apri(app, "ListinoPrestazioni");

            var vm = (ListinoPrestazioniViewModel)app.AttendiPagina<ListinoPrestazioni>().BindingContext;
            app.Attendi(() => vm.ListaDaVisualizzare, l => l?.Count == 3);
        }

        [Fact]
        public void UnaPrestazioneApreIlSuoDettaglioELeSueFotoLaGalleria()
        {
            using var app = AppAvviata.Avvia();
            app.AttendiPagina<FirstPage>();
            app.Trova<Button>("BottoneListino").Command.Execute(null);
            var listino = app.AttendiPagina<ListinoPrestazioni>();
            // Single throws unless exactly one service is named Taglio.
            var taglio = app.Attendi(() => ((ListinoPrestazioniViewModel)listino.BindingContext).ListaDaVisualizzare, l => l?.Count == 3).Single(p => p.Descrizione == "Taglio");

            Tocca(Riga(Trova<CollectionView>(listino), taglio));

            var dettaglio = app.AttendiPagina<DettaglioPrestazione>();
            var vm = (DettaglioPrestazioneViewModel)dettaglio.BindingContext;
            Assert.Equal("Taglio a forbice o macchinetta, con shampoo e piega.", vm.DescrizioneLunga);
            Assert.Equal(30, vm.NMinuti);
            Assert.True(vm.IsVisibleListaFoto);
            var carosello = Trova<CarouselView>(dettaglio);
            // Assert.Same requires the carousel to use the very list the view model holds.
            Assert.Same(vm.ListaFoto, carosello.ItemsSource);

            // Tapping the second photo must still open a gallery that lists both photos in order.
            Tocca(Riga(carosello, vm.ListaFoto[1]));

            var galleria = app.AttendiPagina<Galleria>();
            var fotoGalleria = ((GalleriaViewModel)galleria.BindingContext).ListaFoto;
            Assert.Equal(new[] { "https://salon-backend.example/foto/taglio-1.jpg", "https://salon-backend.example/foto/taglio-2.jpg" }, fotoGalleria.Select(f => f.Url));

            ((GalleriaViewModel)galleria.BindingContext).BackCommand.Execute();
            app.AttendiPagina<DettaglioPrestazione>();
        }

        [Fact]
        public void UnaPrestazioneSenzaFotoNonMostraIlCarosello()
        {
            using var app = AppAvviata.Avvia();
            app.AttendiPagina<FirstPage>();
            app.Trova<Button>("BottoneListino").Command.Execute(null);
            var listino = app.AttendiPagina<ListinoPrestazioni>();
            var barba = app.Attendi(() => ((ListinoPrestazioniViewModel)listino.BindingContext).ListaDaVisualizzare, l => l?.Count == 3).Single(p => p.Descrizione == "Barba");

            Tocca(Riga(Trova<CollectionView>(listino), barba));

            var dettaglio = app.AttendiPagina<DettaglioPrestazione>();
            Assert.False(Trova<CarouselView>(dettaglio).IsVisible);
        }

        [Fact]
        public void GliArticoliSiFiltranoPerTestoEPerOfferta()
        {
            using var app = AvviaConCliente();
            Apri(app, "ListinoArticoli");
            var pagina = app.AttendiPagina<ListinoArticoli>();
            var vm = (ListinoArticoliViewModel)pagina.BindingContext;
            app.Attendi(() => vm.ListaDaVisualizzare.Count, n => n == 2);
            // Only the visible SearchBar is taken, since the page may hold more than one.
            var ricerca = Trova<SearchBar>(pagina, s => s.IsVisible);
            // The empty message is shown or hidden through its parent, so the checks below read
            // Parent.IsVisible.
            var nessunArticolo = Trova<Label>(pagina, l => l.Text == "Nessun Articolo");

            // Matching ignores case: CERA finds Cera opaca.
            ricerca.Text = "CERA";
            Assert.Equal("Cera opaca", vm.ListaDaVisualizzare.Single().Descrizione);

            ricerca.Text = "shampoo";
            Assert.Empty(vm.ListaDaVisualizzare);
            Assert.True(((View)nessunArticolo.Parent).IsVisible);

            // The search is cleared first so only the offer filter applies; the tap goes to the
            // visible view whose ViewTappedButtonBehavior runs OnSaleCommand.
            ricerca.Text = "";
            Tocca(Trova<View>(pagina, v => v.IsVisible && v.Behaviors.OfType<ViewTappedButtonBehavior>().Any(b => b.Command == vm.OnSaleCommand)));
            var olio = vm.ListaDaVisualizzare.Single();
            Assert.Equal("Olio da barba", olio.Descrizione);
            Assert.Equal(7.90m, olio.PrezzoVenditaInOfferta);
            Assert.False(((View)nessunArticolo.Parent).IsVisible);
        }

        [Fact]
        public void UnArticoloNelCarrelloAccendeIlBadgeEIlCarrelloNeMostraLeRigheConIlLoroImporto()
        {
            using var app = AvviaConCliente();
            Apri(app, "ListinoArticoli");
            var pagina = app.AttendiPagina<ListinoArticoli>();
            var vm = (ListinoArticoliViewModel)pagina.BindingContext;
            var elenco = Trova<CollectionView>(pagina);
            app.Attendi(() => vm.ListaDaVisualizzare.Count, n => n == 2);
            // The cart badge starts hidden because the cart is empty.
            Assert.False(vm.IsVisibleNRighe);

            var olioNelListino = Riga(elenco, vm.ListaDaVisualizzare.Single(a => a.Descrizione == "Olio da barba"));
            Tocca(olioNelListino);
            app.Attendi(() => vm.NRigheCarrello, n => n == 1);
            Tocca(Riga(elenco, vm.ListaDaVisualizzare.Single(a => a.Descrizione == "Cera opaca")));
            app.Attendi(() => vm.NRigheCarrello, n => n == 2);
            // A second tap on the same oil row does not add a row: the count stays at 2 and the
            // backend reports quantity 2.
            Tocca(olioNelListino);
            // The cart is read straight from the backend with the customer parameters until its
            // JSON shows Quantita 2.
            app.Attendi(() => app.ChiamaBackend("Carrello", Cliente), r => r.Contains("\"Quantita\":2"));

            Assert.True(Trova<Label>(pagina, l => l.Text == "2").IsVisible);
            Tocca(Trova<View>(pagina, v => v.IsVisible && v.Behaviors.OfType<ViewTappedButtonBehavior>().Any(b => b.Command == vm.CarrelloCommand)));

            var carrello = app.AttendiPagina<Carrello>();
            var righe = app.Attendi(() => ((CarrelloViewModel)carrello.BindingContext).ListaRighe, r => r.Count == 2);
            var olio = righe.Single(r => r.Descrizione == "Olio da barba");
            Assert.Equal(2, olio.Quantita);
            var testi = Tutti(Riga(Trova<CollectionView>(carrello), olio)).OfType<Label>().Select(l => l.Text).ToList();
            // Both amounts use the current culture's ToString, as the labels do; 7.90 × 2 = 15.80
            // for the oil, so the wax line makes up the rest of 28.30, that is 12.50.
            Assert.Contains(7.90m.ToString(), testi);
            Assert.Contains(15.80m.ToString(), testi);
            Assert.Equal(28.30m, ((CarrelloViewModel)carrello.BindingContext).Totale);
        }

        [Fact]
        public void TogliereUnaRigaDalCarrelloSpegneIlBadgeAlRitorno()
        {
            using var app = AvviaConCliente();
            // One article is put in the cart through the backend before the list opens, so the
            // badge starts at 1 row; the alert below names it as Cera opaca.
            app.ChiamaBackend("AggiungiAlCarrello", new Dictionary<string, string>(Cliente) { { "id_articolo", "1" } });
            Apri(app, "ListinoArticoli");
            var vm = (ListinoArticoliViewModel)app.AttendiPagina<ListinoArticoli>().BindingContext;
            app.Attendi(() => vm.NRigheCarrello, n => n == 1);
            vm.CarrelloCommand.Execute();
            var carrello = app.AttendiPagina<Carrello>();
            var righe = Trova<CollectionView>(carrello);

            // Alerts shown from here on get the answer true, which confirms the removal the tap
            // asks for.
            Platform.Piattaforma.RispostaAlert = alert => true;
            Tocca(Riga(righe, app.Attendi(() => ((CarrelloViewModel)carrello.BindingContext).ListaRighe, r => r.Count == 1).Single()));
            app.AttendiMostrato("Togliere Cera opaca dal carrello?");
            app.Attendi(() => ((CarrelloViewModel)carrello.BindingContext).ListaRighe.Count, n => n == 0);
            // The back control is the Grid that carries a ViewTappedButtonBehavior; coming back
            // with an empty cart must hide the badge.
            Tocca(Trova<Grid>(carrello, g => g.Behaviors.OfType<ViewTappedButtonBehavior>().Any()));

            app.AttendiPagina<ListinoArticoli>();
            app.Attendi(() => vm.IsVisibleNRighe, visibile => !visibile);
        }

        [Fact]
        public void IlDestinatarioSiCompilaESiSalvaEIlCapNonPrendeLettere()
        {
            using var app = AvviaConCliente();
            Apri(app, "Carrello");
            var carrello = app.AttendiPagina<Carrello>();
            Trova<Button>(carrello, b => b.Text == "Destinatario").Command.Execute(null);
            var pagina = app.AttendiPagina<ProfiloDestinatario>();
            var vm = (ProfiloDestinatarioViewModel)pagina.BindingContext;
            Assert.True(vm.IsVisibleConferma);
            app.Attendi(() => vm.ListaPagamentoMerce, l => l != null);
            // The Entry fields are used by their order in the tree; the texts set show which field
            // is which.
            var campi = Tutti(pagina).OfType<Entry>().ToList();

            campi[0].Text = "Luigi Bianchi";
            campi[1].Text = "Via Roma 1";
            campi[2].Text = "Milano";
            // 20a1 becomes 201: the letter is dropped and the digits are kept.
            campi[3].Text = "20a1";
            Assert.Equal("201", vm.DestinatarioCAP);
            campi[3].Text = "20121";
            // The province is typed lower case and must be saved as MI.
            campi[4].Text = "mi";
            Tocca(app.Attendi(() => Trova<Grid>(pagina, g => g.BindingContext is Ordinamento o && o.descrizione == "PayPal"), g => true));
            Assert.Equal(1, vm.ListaPagamentoMerce.Single(p => p.descrizione == "PayPal").Opacity);

            vm.SaveCommand.Execute();

            app.AttendiMostrato("Destinatario salvato");
            app.AttendiPagina<Carrello>();
            var salvato = app.ChiamaBackend("LeggiDestinatario", Cliente);
            Assert.Contains("\"Destinatario\":\"Luigi Bianchi\"", salvato);
            Assert.Contains("\"DestinatarioCAP\":\"20121\"", salvato);
            Assert.Contains("\"DestinatarioProvincia\":\"MI\"", salvato);
            Assert.Contains("\"PagamentoMerce\":\"PayPal\"", salvato);
        }

        [Fact]
        public void UnCapIncompletoNonSiSalva()
        {
            using var app = AvviaConCliente();
            Apri(app, "Carrello");
            Trova<Button>(app.AttendiPagina<Carrello>(), b => b.Text == "Destinatario").Command.Execute(null);
            var vm = (ProfiloDestinatarioViewModel)app.AttendiPagina<ProfiloDestinatario>().BindingContext;
            app.Attendi(() => vm.ListaPagamentoMerce, l => l != null);
            // The CAP is set on the view model directly, past the field's filter, so only the
            // check at save time can stop it.
            vm.DestinatarioCAP = "201";

            vm.SaveCommand.Execute();

            app.AttendiMostrato("Il CAP deve avere 5 cifre");
            Assert.IsType<ProfiloDestinatario>(app.PaginaCorrente);
            Assert.DoesNotContain("201", app.ChiamaBackend("LeggiDestinatario", Cliente));
        }
    }
}
