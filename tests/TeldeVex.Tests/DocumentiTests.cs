/*
 * Tests of the customer's documents: the list with its totals, a document's rows with their
 * quantity buttons, and the folder browser of the customer's files. Each test starts the app
 * through AvviaConCliente and opens a page with a PageNavigationService built on the page the user
 * sees. It then waits through Attendi until the view model has stopped loading. Changes made
 * through the buttons are checked twice: on the view model and page at once, and on the backend
 * through RigheNelBackend. The backend is polled with Attendi because the app saves on other
 * threads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class DocumentiTests
    {
        // Started as after a login: the customer and the barber stored on the device as the login stores them.
        static AppAvviata AvviaConCliente(int id_cliente = 1, int id_barbiere = 1) => AppAvviata.Avvia(() =>
        {
            // Avvia runs this after it clears Preferences and SecureStorage and before new App(),
            // so the IDs survive the clearing and are already stored when the app starts. Wait()
            // makes sure both writes end before the App constructor runs.
            Helpers.ScriviLeggiDatiLocali.ScriviID_ClienteNeutro(id_cliente).Wait();
            Helpers.ScriviLeggiDatiLocali.ScriviID_Barbiere(id_barbiere).Wait();
        });

        // Opens a page of the home menu from the page the user sees, as the menu does.
        static TPage ApriDalMenu<TPage>(AppAvviata app, string nome) where TPage : Page
        {
            // Result blocks until navigation ends. A failed navigation reports Success false and
            // carries its Exception, which becomes the assertion's message.
            var esito = new PageNavigationService(app.PaginaCorrente).NavigateAsync(nome).Result;
            Assert.True(esito.Success, esito.Exception?.ToString());
            return app.AttendiPagina<TPage>();
        }

        // The documents list, once read.
        static GestioneDocumentiViewModel ApriDocumenti(AppAvviata app)
        {
            var vm = (GestioneDocumentiViewModel)ApriDalMenu<GestioneDocumenti>(app, "GestioneDocumenti").BindingContext;
            // The view model is returned only once IsWaiting is false, so the list is filled when
            // the tests read it.
            return app.Attendi(() => vm, v => !v.IsWaiting);
        }

        static DettaglioDocumento ApriPrimoDocumento(AppAvviata app)
        {
            var elenco = ApriDocumenti(app);
            // Row 0 is the newest document, the one of 20 November in
            // IMieiDocumentiSonoElencatiConIlTotale, and selecting it pushes its detail page.
            elenco.SelectItemCommand.Execute(elenco.ListaDaVisualizzare[0]);
            var pagina = app.AttendiPagina<DettaglioDocumento>();
            // The detail loads its rows asynchronously, so the wait ends only when loading has
            // stopped and at least one row is present.
            app.Attendi(() => (DettaglioDocumentoViewModel)pagina.BindingContext, vm => !vm.IsWaiting && vm.ListaDaVisualizzare.Count > 0);
            return pagina;
        }

        // The row of the list as the page builds it, and its button with that text.
        static Button Pulsante(DettaglioDocumento pagina, RigaDocumento riga, string testo)
        {
            // CreateContent builds a new row view from the template, separate from any row the
            // list shows. Binding it to riga makes its buttons act on that same row object. Single
            // throws if the page holds more than one CollectionView.
            var vista = (View)Discendenti(pagina).OfType<CollectionView>().Single().ItemTemplate.CreateContent();
            vista.BindingContext = riga;
            // Single also fails when the row has no button, or more than one button, with that
            // text.
            return Discendenti(vista).OfType<Button>().Single(b => b.Text == testo);
        }

        /// <summary>
        /// Depth-first over logical children: each child comes first, followed by all of its own
        /// descendants.
        /// </summary>
        static IEnumerable<Element> Discendenti(Element elemento) =>
            ((IElementController)elemento).LogicalChildren.SelectMany(figlio => new[] { figlio }.Concat(Discendenti(figlio)));

        /// <summary>
        /// Reads document 1 of customer 1 straight from the backend as (IdRiga, Quantita) pairs,
        /// bypassing the app. IdRiga.Value throws if a row comes back without an ID.
        /// </summary>
        static List<(int IdRiga, int Quantita)> RigheNelBackend(AppAvviata app) =>
            Newtonsoft.Json.JsonConvert.DeserializeObject<List<RigaDocumento>>(app.ChiamaBackend("ListaRigheDocumento",
                new Dictionary<string, string> { { "id_clienteneutro", "1" }, { "id_documento", "1" } }))
                .Select(r => (r.IdRiga.Value, r.Quantita)).ToList();

        [Fact]
        public void IMieiDocumentiSonoElencatiConIlTotale()
        {
            using var app = AvviaConCliente();
            var vm = ApriDocumenti(app);

            Assert.False(vm.ListaVuota);
            // Newest first, and TotaleDocumento is the sum of the document's rows, as
            // UnDocumentoApertoMostraLeSueRigheEIlSubtotale shows for the first: 25.00 + 8.91 =
            // 33.91.
            Assert.Equal(new[] { (new DateTime(2026, 11, 20), 33.91m), (new DateTime(2026, 10, 2), 29.70m) },
                vm.ListaDaVisualizzare.Select(d => (d.Data, d.TotaleDocumento)));
        }

        [Fact]
        public void SenzaDocumentiLaListaEVuota()
        {
            // Customer 1 has no documents at barber 2 in the seed.
            using var app = AvviaConCliente(id_barbiere: 2);
            var vm = ApriDocumenti(app);

            Assert.True(vm.ListaVuota);
            Assert.Empty(vm.ListaDaVisualizzare);
        }

        [Fact]
        public void UnDocumentoApertoMostraLeSueRigheEIlSubtotale()
        {
            using var app = AvviaConCliente();
            var pagina = ApriPrimoDocumento(app);
            var vm = (DettaglioDocumentoViewModel)pagina.BindingContext;

            Assert.Equal(new DateTime(2026, 11, 20), vm.Data);
            // Importo is Quantita × Prezzo: 2 × 12.50 = 25.00 and 1 × 8.91 = 8.91.
            Assert.Equal(new[] { ("Cera opaca", 2, 12.50m, 25.00m), ("Olio da barba", 1, 8.91m, 8.91m) },
                vm.ListaDaVisualizzare.Select(r => (r.Articolo.Nome, r.Quantita, r.Prezzo, r.Importo)));
            // The label is compared with "0.00" formatting in the current culture, so the test
            // holds whatever the decimal separator is.
            Assert.Equal(33.91m.ToString("0.00"), pagina.FindByName<Label>("lblSubtotal").Text);
        }

        [Fact]
        public void PiuMenoEdEliminaCambianoLaRigaEIlSubtotaleEIlBackendLiConserva()
        {
            using var app = AvviaConCliente();
            var pagina = ApriPrimoDocumento(app);
            var vm = (DettaglioDocumentoViewModel)pagina.BindingContext;
            var subtotale = pagina.FindByName<Label>("lblSubtotal");
            var (cera, olio) = (vm.ListaDaVisualizzare[0], vm.ListaDaVisualizzare[1]);

            ((IButtonController)Pulsante(pagina, cera, "+")).SendClicked();
            // The page updates at once: 3 × 12.50 = 37.50, and the subtotal becomes 37.50 + 8.91 =
            // 46.41. The backend save arrives later, hence the polling on the next line.
            Assert.Equal((3, 37.50m, 46.41m.ToString("0.00")), (cera.Quantita, cera.Importo, subtotale.Text));
            app.Attendi(() => RigheNelBackend(app), r => r.SequenceEqual(new[] { (1, 3), (2, 1) }));

            // 3 is the row's MaxTelefono.
            ((IButtonController)Pulsante(pagina, cera, "+")).SendClicked();
            // A further + at the maximum leaves the quantity unchanged.
            Assert.Equal(3, cera.Quantita);

            ((IButtonController)Pulsante(pagina, cera, "-")).SendClicked();
            // Back to 2 × 12.50 = 25.00 and a subtotal of 33.91.
            Assert.Equal((2, 25.00m, 33.91m.ToString("0.00")), (cera.Quantita, cera.Importo, subtotale.Text));
            app.Attendi(() => RigheNelBackend(app), r => r.SequenceEqual(new[] { (1, 2), (2, 1) }));

            ((IButtonController)Pulsante(pagina, olio, "-")).SendClicked();
            // - on a row at quantity 1 only shows a message, and the quantity stays 1. The X
            // button is the way to remove the row.
            app.AttendiMostrato("Per togliere l'ultimo pezzo");
            Assert.Equal(1, olio.Quantita);

            ((IButtonController)Pulsante(pagina, olio, "X")).SendClicked();
            // X removes the row from the list, so the subtotal drops to cera alone, 25.00, and the
            // backend keeps only row 1.
            Assert.Equal(new[] { cera }, vm.ListaDaVisualizzare);
            Assert.Equal(25.00m.ToString("0.00"), subtotale.Text);
            app.Attendi(() => RigheNelBackend(app), r => r.SequenceEqual(new[] { (1, 2) }));

            new PageNavigationService(pagina).GoBackAsync().Wait();
            var elenco = (GestioneDocumentiViewModel)app.AttendiPagina<GestioneDocumenti>().BindingContext;
            // The list re-reads the totals after returning from the detail, so the first document
            // shows 25.00. Attendi waits for that reload.
            app.Attendi(() => elenco.ListaDaVisualizzare[0].TotaleDocumento, totale => totale == 25.00m);
        }

        [Fact]
        public void IMieiFileSiSfoglianoPerCartellaESiRisale()
        {
            using var app = AvviaConCliente();
            var vm = (MieiDocumentiViewModel)ApriDalMenu<MieiDocumenti>(app, "MieiDocumenti").BindingContext;
            Func<(string, bool, bool, string)> vista = () =>
                (vm.CurrentFolderToDisplay, vm.IsVisibleBackHome, vm.IsVisibleBack, string.Join(",", vm.ListaElementiDaVisualizzare.Select(e => e.Nome)));

            Assert.True(vm.IsVisibleList);
            // The tuple is (folder, back-home visible, back visible, names). At the root only the
            // back-home control shows.
            Assert.Equal(("/", true, false, "Fatture,Privacy.pdf"), vista());

            // Element 0 is the folder Fatture. Selecting a folder enters it and lists its content
            // at once.
            vm.SelectItemCommand.Execute(vm.ListaElementiDaVisualizzare[0]);
            vm.SelectItemCommand.Execute(vm.ListaElementiDaVisualizzare.Single(e => e.Nome == "2026"));
            Assert.Equal(("/Fatture/2026", false, true, "F-0012.pdf,F-0031.pdf"), vista());

            vm.SelectItemCommand.Execute(vm.ListaElementiDaVisualizzare[0]);
            app.AttendiMostrato("OpenUri: https://archivio.example/1/Fatture/2026/F-0012.pdf");

            // GoBackInList climbs one folder at a time. At the root, back is hidden again and
            // back-home is shown.
            vm.GoBackInList.Execute();
            Assert.Equal(("/Fatture", false, true, "2026"), vista());
            vm.GoBackInList.Execute();
            Assert.Equal(("/", true, false, "Fatture,Privacy.pdf"), vista());
        }
    }
}
