/*
 * Tests of the customer's bookings page, reached by tapping its row in the home menu. Each test
 * starts the app with customer and barber stored, waits for the home page, and waits for the list
 * to finish loading. Taps go through Tocca, which skips disabled views as the phone does.
 * Cancellations and reloads are checked on the page and also straight on the backend, through
 * PrenotazioniSulBackend and LiberaDomaniAlle10. Alerts are answered by Piattaforma.RispostaAlert,
 * which each test sets before it triggers the confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FFImageLoading.Svg.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Platform;
using Prism.Navigation;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    /// <summary>My bookings (GestionePrenotazioni), opened as the home page's menu opens it, for the seed's customer.</summary>
    public class GestioneTests
    {
        // The seed's customer 1 at barber 1 has two bookings: "Taglio" tomorrow at 10:00 on Poltrona 1 (ID 1), and
        // "Barba" today at 12:30 on Poltrona 2 (ID 2), which is locked. Started as after a login, on the home page.
        static AppAvviata Avvia(int cliente = 1) => AppAvviata.Avvia(() =>
        {
            // These writes run before new App() and after Avvia clears the stored data, so they
            // are present when the app starts. Customer 2 has no bookings in the seed.
            ScriviLeggiDatiLocali.ScriviID_ClienteNeutro(cliente).Wait();
            ScriviLeggiDatiLocali.ScriviID_Barbiere(1).Wait();
        });

        /// <summary>A tap as the phone delivers it: a disabled view gets none.</summary>
        static void Tocca(View vista)
        {
            if (!vista.IsEnabled)
                return;
            // The recognizers are copied to a list first, so a handler that changes them does not
            // disturb the loop.
            foreach (var tocco in vista.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tocco.SendTapped(vista);
        }

        static GestionePrenotazioni ApriLeMiePrenotazioni(AppAvviata app)
        {
            var home = app.AttendiPagina<MainPage>();
            // The menu row whose MenuDrawer.Pagina names the page. First throws if the menu has no
            // such row.
            Tocca(home.FindByName<StackLayout>("StackLayoutMenu").Children.First(r => ((MenuDrawer)r.BindingContext).Pagina == "GestionePrenotazioni"));
            var pagina = app.AttendiPagina<GestionePrenotazioni>();
            app.Attendi(() => Vm(pagina).IsWaiting, attesa => !attesa);
            return pagina;
        }

        static GestionePrenotazioniViewModel Vm(Page pagina) => (GestionePrenotazioniViewModel)pagina.BindingContext;

        /// <summary>
        /// Null when the list no longer holds that ID, which is how the tests wait for a removal.
        /// </summary>
        static PrenotazioneInChiaro Prenotazione(Page pagina, int id) => Vm(pagina).ListaDaVisualizzare.FirstOrDefault(p => p.ID == id);

        static IEnumerable<Element> Discendenti(Element elemento) =>
            ((IElementController)elemento).LogicalChildren.SelectMany(figlio => new[] { figlio }.Concat(Discendenti(figlio)));

        /// <summary>
        /// The IDs of customer 1's bookings at barber 1 as the backend stores them, read without
        /// the app.
        /// </summary>
        static List<int> PrenotazioniSulBackend(AppAvviata app) =>
            JArray.Parse(app.ChiamaBackend("ListaPrenotazioniCliente", new Dictionary<string, string> { ["id_barbiere"] = "1", ["id_clienteneutro"] = "1" }))
                .Select(p => (int)p["ID"]).ToList();

        static bool LiberaDomaniAlle10(AppAvviata app)
        {
            var domani = DateTime.Today.AddDays(1);
            // Start and end are both tomorrow, so only tomorrow's free slots are asked for.
            var libere = JsonConvert.DeserializeObject<List<DisponibilitaGiorno>>(app.ChiamaBackend("ListaDisponibilitaGiorno", new Dictionary<string, string>
            {
                ["id"] = "1",
                ["iniziogiorno"] = domani.Day.ToString(), ["iniziomese"] = domani.Month.ToString(), ["inizioanno"] = domani.Year.ToString(),
                ["finegiorno"] = domani.Day.ToString(), ["finemese"] = domani.Month.ToString(), ["fineanno"] = domani.Year.ToString(),
            }));
            // True only if Poltrona 1 (ID 1) is free tomorrow at 10:00. That is the slot of
            // booking 1, so it turns true once that booking is cancelled.
            return libere.Any(f => f.ID_Postazione == 1 && f.DataOra.DateTime == domani.AddHours(10));
        }

        [Fact]
        public void LeMiePrenotazioniMostranoQuelleSalvate()
        {
            using var app = Avvia();
            var pagina = ApriLeMiePrenotazioni(app);

            var vm = Vm(pagina);
            Assert.False(vm.ListaVuota);
            Assert.True(vm.IsVisiblePrenota);
            var taglio = Prenotazione(pagina, 1);
            // DataOra.DateTime drops the offset and keeps the local clock time, so it is compared
            // with today's date plus one day and 10 hours.
            Assert.Equal(("Taglio", "Poltrona 1", DateTime.Today.AddDays(1).AddHours(10), false),
                (taglio.Prestazione, taglio.Postazione, taglio.DataOra.DateTime, taglio.Locked));
            var barba = Prenotazione(pagina, 2);
            Assert.Equal(("Barba", "Rifinitura", true), (barba.Prestazione, barba.Note, barba.Locked));

            // A row as the list builds it: the page's date converters and the theme's font and colours.
            var lista = Discendenti(pagina).OfType<CollectionView>().Single();
            Assert.Same(vm.ListaDaVisualizzare, lista.ItemsSource);
            // The template builds a fresh Grid for a single row, bound here to the unlocked
            // booking.
            var riga = (Grid)lista.ItemTemplate.CreateContent();
            riga.BindingContext = taglio;
            var testi = Discendenti(riga).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("10:00", testi);
            Assert.Contains(DateTime.Today.AddDays(1).Day.ToString(), testi);
            Assert.Contains("Taglio", testi);
            Assert.Contains("Poltrona 1", testi);
            var icone = riga.Children.OfType<SvgCachedImage>().Take(2).Select(i => i.IsVisible).ToList();
            // Only the first two SVG icons of the row are checked. For this unlocked booking, the
            // first is hidden and the second is shown.
            Assert.Equal(new[] { false, true }, icone);
        }

        [Fact]
        public void SenzaPrenotazioniSiVedeIlMessaggio()
        {
            using var app = Avvia(cliente: 2);
            var pagina = ApriLeMiePrenotazioni(app);

            Assert.True(Vm(pagina).ListaVuota);
            var messaggio = Discendenti(pagina).OfType<Label>().Single(l => l.Text == "Nessuna prenotazione");
            // The message is shown through its container's visibility, so that container is the
            // one checked.
            Assert.True(((VisualElement)messaggio.Parent).IsVisible);
        }

        [Fact]
        public void UnaPrenotazioneSiCancellaDopoLaConferma()
        {
            using var app = Avvia();
            var pagina = ApriLeMiePrenotazioni(app);
            var taglio = Prenotazione(pagina, 1);
            Assert.False(LiberaDomaniAlle10(app));

            // Refused: nothing changes.
            Piattaforma.RispostaAlert = a => a.Cancel == null;
            Vm(pagina).SelectItemCommand.Execute(taglio);
            app.AttendiMostrato("Vuoi cancellare la prenotazione di Taglio");
            // The confirmation was shown, yet booking 1 is still on the backend.
            Assert.Contains(1, PrenotazioniSulBackend(app));

            // Every alert is now accepted, so the same selection goes on to cancel.
            Piattaforma.RispostaAlert = a => true;
            Vm(pagina).SelectItemCommand.Execute(taglio);
            app.Attendi(() => Prenotazione(pagina, 1), p => p == null);
            Assert.DoesNotContain(1, PrenotazioniSulBackend(app));
            Assert.True(LiberaDomaniAlle10(app));
        }

        [Fact]
        public void UnaPrenotazioneGiaCancellataMostraLaRispostaDelBackend()
        {
            using var app = Avvia();
            var pagina = ApriLeMiePrenotazioni(app);
            // Booking 1 is cancelled behind the app's back while the list still shows it, so the
            // app's own cancellation meets the backend's error.
            app.ChiamaBackend("CancellaPrenotazione", new Dictionary<string, string> { ["id_barbiere"] = "1", ["id_clienteneutro"] = "1", ["id_prenotazione"] = "1" });
            Piattaforma.RispostaAlert = a => true;

            Vm(pagina).SelectItemCommand.Execute(Prenotazione(pagina, 1));

            app.AttendiMostrato("Errore: prenotazione non trovata");
        }

        [Fact]
        public void UnaPrenotazioneBloccataNonSiCancella()
        {
            using var app = Avvia();
            var pagina = ApriLeMiePrenotazioni(app);
            Piattaforma.RispostaAlert = a => true;

            // Booking 2 is locked. Selecting it asks no confirmation, and the booking stays in the
            // list.
            Vm(pagina).SelectItemCommand.Execute(Prenotazione(pagina, 2));

            Assert.NotNull(Prenotazione(pagina, 2));
            Assert.DoesNotContain(app.Mostrati, m => m.Contains("Vuoi cancellare"));
            // The backend refuses it too.
            Assert.StartsWith("Errore", app.ChiamaBackend("CancellaPrenotazione",
                new Dictionary<string, string> { ["id_barbiere"] = "1", ["id_clienteneutro"] = "1", ["id_prenotazione"] = "2" }));
            Assert.Contains(2, PrenotazioniSulBackend(app));
        }

        [Fact]
        public void IlPiuApreLaPrenotazioneUnaVoltaEDiNuovoAlRitorno()
        {
            using var app = Avvia();
            var pagina = ApriLeMiePrenotazioni(app);
            var piu = app.Trova<SvgCachedImage>("NuovaPrenotazioneDaGestionePrenotazioni");

            // Two quick taps.
            Tocca(piu);
            // The second tap comes before the first navigation has ended.
            Tocca(piu);

            // The booking flow starts with its services.
            ApertaPrenota(app);
            // Only one Prenota page is on the stack despite the two taps.
            Assert.Equal(1, pagina.Navigation.NavigationStack.Count(p => p is Prenota));

            // After returning, the + works again and opens a new Prenota.
            new PageNavigationService(app.PaginaCorrente).GoBackAsync().Wait();
            Tocca(piu);
            ApertaPrenota(app);
        }

        /// <summary>
        /// AttendiPagina runs inside Attendi, so the wait ends only when Prenota is on top, no
        /// longer busy, and its services are loaded.
        /// </summary>
        static void ApertaPrenota(AppAvviata app) =>
            app.Attendi(() => app.AttendiPagina<Prenota>(), p => !p.IsBusy && ((PrenotaViewModel)p.BindingContext) is var vm && vm.ListaDaVisualizzare.Count > 0 && !vm.IsWaiting);

        [Fact]
        public void TirareLElencoLoRilegge()
        {
            using var app = Avvia();
            var pagina = ApriLeMiePrenotazioni(app);
            // The booking is cancelled elsewhere.
            Assert.Equal("OK", app.ChiamaBackend("CancellaPrenotazione",
                new Dictionary<string, string> { ["id_barbiere"] = "1", ["id_clienteneutro"] = "1", ["id_prenotazione"] = "1" }));
            Assert.NotNull(Prenotazione(pagina, 1));

            // Pulled down, as the phone does it.
            Discendenti(pagina).OfType<RefreshView>().Single().IsRefreshing = true;

            app.Attendi(() => Prenotazione(pagina, 1), p => p == null);
            Assert.NotNull(Prenotazione(pagina, 2));
            // Waits until the reload has ended, before the using block disposes the app and stops
            // the backend.
            app.Attendi(() => Vm(pagina).IsWaiting, attesa => !attesa);
        }
    }
}
