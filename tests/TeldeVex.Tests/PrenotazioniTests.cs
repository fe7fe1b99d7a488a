/*
 * Drives the booking flow of a started app through its view models and pages, then checks the
 * outcome against the backend's own lists. Each test stores a customer and barber at start-up and
 * opens the new-booking page. It then walks service, day, postazione and time by executing
 * commands and waiting for each next page's view model to be ready. The backend is queried
 * directly before and after an action, so a test can see a slot leave the free list when chosen or
 * confirmed and come back when the hold expires. Other tests cover the agenda grid, the calendar
 * popup, periodic bookings and a day with nothing free.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class PrenotazioniTests
    {
        // The seed's customer logged in, as the login leaves the device, at barber 1 (two postazioni, no booking timer) or 2
        // (one postazione, closed on Tuesday); the home's new-booking button opens Prenota.
        private static AppAvviata AvviaEApriPrenota(int barbiere = 1)
        {
            // Both writes are waited on with Wait, so the IDs are stored when the start-up
            // callback returns.
            var app = AppAvviata.Avvia(() =>
            {
                ScriviLeggiDatiLocali.ScriviID_ClienteNeutro(1).Wait();
                ScriviLeggiDatiLocali.ScriviID_Barbiere(barbiere).Wait();
            });
            ((MainPageViewModel)app.AttendiPagina<MainPage>().BindingContext).NuovaPrenotazioneCommand.Execute();
            // The caller owns the returned app; every test disposes it through using.
            return app;
        }

        /// <summary>The view model of the page the user sees, once the page has been handed what it was opened with.</summary>
        private static T Vm<T>(AppAvviata app, Func<T, bool> pronto) where T : class =>
            app.Attendi(() => app.PaginaCorrente.BindingContext as T, vm => vm != null && pronto(vm));

        /// <summary>
        /// Asks the backend for the free slots of one day by passing the same day, month and year
        /// as start and end. The id is fixed at 1 whatever barber was opened, and the JSON reply is
        /// read as a list of DisponibilitaGiorno.
        /// </summary>
        private static List<DisponibilitaGiorno> Liberi(AppAvviata app, DateTime giorno) =>
            JsonConvert.DeserializeObject<List<DisponibilitaGiorno>>(app.ChiamaBackend("ListaDisponibilitaGiorno", new Dictionary<string, string>
            {
                { "id", "1" }, { "iniziogiorno", giorno.Day.ToString() }, { "iniziomese", giorno.Month.ToString() }, { "inizioanno", giorno.Year.ToString() },
                { "finegiorno", giorno.Day.ToString() }, { "finemese", giorno.Month.ToString() }, { "fineanno", giorno.Year.ToString() }
            }));

        /// <summary>Service, day, postazione, time: the page PrenotaQuando with the times of Poltrona 1 tomorrow.</summary>
        private static PrenotaQuandoViewModel ScegliFinoAllOra(AppAvviata app)
        {
            // The assertion checks that selecting a service made Avanti visible before Avanti is
            // executed.
            var prenota = Vm<PrenotaViewModel>(app, vm => vm.ListaDaVisualizzare.Count > 0);
            prenota.SelectOrderDetailCommand.Execute(prenota.ListaDaVisualizzare.First(p => p.Descrizione == "Taglio"));
            Assert.True(prenota.IsVisibleAvanti);
            prenota.AvantiCommand.Execute();

            var data = Vm<PrenotaDataViewModel>(app, vm => vm.ListaGiorni != null);
            // Tomorrow is matched by exact Date equality, so Single fails if the list holds none
            // or more than one such day.
            data.SelectItemCommand.Execute(data.ListaGiorni.Single(g => g.Data == DateTime.Today.AddDays(1)));

            var postazione = Vm<PrenotaSceltaPostazioneViewModel>(app, vm => vm.ListaDaVisualizzare != null);
            postazione.SelectItemCommand.Execute(postazione.ListaDaVisualizzare.Single(p => p.Descrizione == "Poltrona 1"));

            // The null-conditional Count makes a list that is not yet assigned read as not ready
            // instead of throwing.
            return Vm<PrenotaQuandoViewModel>(app, vm => vm.ListaDisponibili?.Count > 0);
        }

        [Fact]
        public void PrenotaDalServizioAllaConfermaEIlPostoNonELiberoPiu()
        {
            using var app = AvviaEApriPrenota();
            var quando = ScegliFinoAllOra(app);
            var libero = quando.ListaDisponibili.First();
            // Checking that the first time is free for postazione 1 before booking lets the later
            // DoesNotContain prove that this booking took it.
            Assert.Contains(Liberi(app, DateTime.Today.AddDays(1)), d => d.ID_Postazione == 1 && d.DataOra == libero.DataOra);

            quando.ChipsCommand.Execute(libero);
            var conferma = Vm<PrenotaConfermaViewModel>(app, vm => vm.Riepilogo != null);
            Assert.Contains("Taglio", conferma.Riepilogo);
            // The steps read back the four choices in order: service, day as dd/MM, postazione and
            // the chosen time's description.
            Assert.Equal(new[] { "Taglio", DateTime.Today.AddDays(1).ToString("dd/MM"), "Poltrona 1", libero.Descrizione }, quando.ListaStepsDaVisualizzare.Select(s => s.Descrizione));
            conferma.ConfermaCommand.Execute();

            // Waiting for the confirmation message before querying again makes the checks see the
            // stored booking.
            app.AttendiMostrato("Prenotazione confermata");
            Assert.DoesNotContain(Liberi(app, DateTime.Today.AddDays(1)), d => d.ID_Postazione == 1 && d.DataOra == libero.DataOra);
            var prenotazioni = app.ChiamaBackend("ListaPrenotazioni", new Dictionary<string, string>
            {
                { "id_barbiere", "1" }, { "id_postazione", "1" },
                { "iniziogiorno", libero.DataOra.Day.ToString() }, { "iniziomese", libero.DataOra.Month.ToString() }, { "inizioanno", libero.DataOra.Year.ToString() },
                { "finegiorno", libero.DataOra.Day.ToString() }, { "finemese", libero.DataOra.Month.ToString() }, { "fineanno", libero.DataOra.Year.ToString() }
            });
            // The booking is found by exact DataOra and must be unlocked and 30 minutes long.
            Assert.Contains(JsonConvert.DeserializeObject<List<PrenotazioneInChiaro>>(prenotazioni), p => p.DataOra == libero.DataOra && !p.Locked && p.NMinuti == 30);
        }

        [Fact]
        public void NellaGrigliaSiScegliePostoLiberoENonQuelliPassatiOPresi()
        {
            using var app = AvviaEApriPrenota();
            var quando = ScegliFinoAllOra(app);
            // Today's first reading of each kind loses its connection: the agenda reads it again.
            app.DaInterrompere.UnionWith(new[] { "/api/LeggiPrimaEUltimaDisponibilitaGiorno", "/api/ListaDisponibilitaGiorno", "/api/ListaPrenotazioni" });
            quando.SeSiLiberaCommand.Execute();
            var pagina = app.AttendiPagina<PrenotaQuando2>();
            var griglia = pagina.FindByName<Grid>("Griglia");
            // The waiting animation goes once the three days are filled.
            app.Attendi(() => pagina.FindByName<View>("Animation").IsVisible, visibile => !visibile, 20000);
            // An empty set shows that all three paths were called and interrupted once. The
            // absence of the problem message shows the agenda recovered from those failures.
            Assert.Empty(app.DaInterrompere);
            Assert.DoesNotContain(app.Mostrati, m => m.Contains("Ci sono stati dei problemi"));
            var pulsanti = griglia.Children.OfType<Button>().ToList();
            // Tomorrow's columns are 2 (Poltrona 1) and 3 (Poltrona 2): the seed books Poltrona 1 at 10:00.
            var domani = pulsanti.Where(b => Grid.GetColumn(b) >= 2 && Grid.GetColumn(b) <= 3).ToList();
            // With rows every 15 minutes, both 10:00 and 10:15 must be missing on Poltrona 1,
            // while 10:00 stays offered on Poltrona 2.
            Assert.DoesNotContain(domani, b => Grid.GetColumn(b) == 2 && (b.Text == "10:00" || b.Text == "10:15"));
            Assert.Contains(domani, b => Grid.GetColumn(b) == 3 && b.Text == "10:00");
            // Columns 0 and 1 are today, and each button's text is parsed as a time of day. For
            // example, at 11:05 a today button reading 11:00 or earlier must not exist.
            Assert.DoesNotContain(pulsanti, b => Grid.GetColumn(b) < 2 && DateTime.Today + TimeSpan.Parse(b.Text) <= DateTime.Now);
            // Two header rows, then one row every half slot (15 minutes) from 9:00 to 19:00.
            Assert.Equal(2 + 40, griglia.RowDefinitions.Count);
            // Ten hours at four rows an hour gives the 40 rows, and 09:00 lands on row index 2,
            // the first after the headers.
            Assert.Equal(2, Grid.GetRow(domani.First(b => b.Text == "09:00")));

            // SendClicked presses the button as a tap would. The summary then carries the long day
            // name, the date and 10:00.
            domani.First(b => Grid.GetColumn(b) == 3 && b.Text == "10:00").SendClicked();
            var conferma = Vm<PrenotaConfermaViewModel>(app, vm => vm.Riepilogo != null);
            Assert.Contains(DateTime.Today.AddDays(1).ToString("dddd dd/MM") + " 10:00", conferma.Riepilogo);
        }

        [Fact]
        public void AlloScadereDelTempoIlPostoTrattenutoTornaLibero()
        {
            using var app = AvviaEApriPrenota();
            var quando = ScegliFinoAllOra(app);
            // Waits until the countdown value is above 250 before a time is chosen.
            app.Attendi(() => quando.Time, t => t > 250);
            var libero = quando.ListaDisponibili.First();
            quando.ChipsCommand.Execute(libero);
            app.AttendiPagina<PrenotaConferma>();
            // Just choosing the time, before any confirmation, already removes the slot from the
            // backend's free list.
            Assert.DoesNotContain(Liberi(app, DateTime.Today.AddDays(1)), d => d.ID_Postazione == 1 && d.DataOra == libero.DataOra);

            // Setting Time to 2 brings the countdown near its end instead of waiting it out.
            // Expiry opens the timeout popup, and the free list is then polled until the slot is
            // back.
            quando.Time = 2;
            app.AttendiPagina<Views.Popup.PopupScadutoPrenotaQuando>();
            app.Attendi(() => Liberi(app, DateTime.Today.AddDays(1)), l => l.Any(d => d.ID_Postazione == 1 && d.DataOra == libero.DataOra));
        }

        [Fact]
        public void UnAltraDataSiSceglieNelCalendario()
        {
            using var app = AvviaEApriPrenota();
            var prenota = Vm<PrenotaViewModel>(app, vm => vm.ListaDaVisualizzare.Count > 0);
            prenota.SelectOrderDetailCommand.Execute(prenota.ListaDaVisualizzare.First());
            prenota.AvantiCommand.Execute();
            var data = Vm<PrenotaDataViewModel>(app, vm => vm.ListaGiorni != null);
            // Choosing the last entry of the day list leads to the calendar popup. Setting its
            // SelectedDate 20 days ahead acts as picking that day.
            data.SelectItemCommand.Execute(data.ListaGiorni.Last());

            var giorno = DateTime.Today.AddDays(20);
            app.AttendiPagina<PopUpSceltaData>().FindByName<Syncfusion.SfCalendar.XForms.SfCalendar>("calendar").SelectedDate = giorno;

            var postazione = Vm<PrenotaSceltaPostazioneViewModel>(app, vm => vm.ListaDaVisualizzare != null);
            Assert.Equal(giorno.ToString("dd/MM"), postazione.ListaStepsDaVisualizzare[1].Descrizione);
            postazione.SelectItemCommand.Execute(postazione.ListaDaVisualizzare.First());
            var quando = Vm<PrenotaQuandoViewModel>(app, vm => vm.ListaDisponibili?.Count > 0);
            // Every offered time must fall on the day set in the calendar, compared by Date only.
            Assert.All(quando.ListaDisponibili, d => Assert.Equal(giorno, d.DataOra.Date));
        }

        [Fact]
        public void UnaPrenotazionePeriodicaHaFrequenzaEGiorno()
        {
            using var app = AvviaEApriPrenota();
            var prenota = Vm<PrenotaViewModel>(app, vm => vm.ListaDaVisualizzare.Count > 0);
            // Choosing the Periodica ordering sends Avanti to the periodic day page instead of the
            // day list.
            prenota.OrdinamentoCommand.Execute(prenota.ListaOrdinamenti.Single(o => o.Testo == "Periodica"));
            prenota.SelectOrderDetailCommand.Execute(prenota.ListaDaVisualizzare.First());
            prenota.AvantiCommand.Execute();

            var periodica = Vm<PrenotazionePeriodicaGiornoViewModel>(app, vm => vm.ListaStepsDaVisualizzare != null);
            // Picks the 14-day frequency and then the third day shown. The summary must show that
            // day as "dddd dd/MM" followed by ", ogni 14 gg".
            periodica.FrequenzaCommand.Execute(periodica.ListaFrequenze.Single(f => f.NGiorni == 14));
            var giorno = periodica.ListaGiorniDaVisualizzare[2];
            periodica.SelectItemCommand.Execute(giorno);

            var conferma = Vm<PrenotazionePeriodicaConfermaViewModel>(app, vm => vm.Riepilogo != null);
            Assert.Contains(giorno.Data.ToString("dddd dd/MM") + ", ogni 14 gg", conferma.Riepilogo);
            conferma.AvantiCommand.Execute();
            // Moving on from the periodic summary reaches the postazione page, with the chosen day
            // as the second step.
            Assert.Equal(giorno.Data.ToString("dd/MM"), Vm<PrenotaSceltaPostazioneViewModel>(app, vm => vm.ListaDaVisualizzare != null).ListaStepsDaVisualizzare[1].Descrizione);
        }

        [Fact]
        public void UnGiornoSenzaPostiLiberiMostraNessunaDisponibilita()
        {
            using var app = AvviaEApriPrenota(2);
            var prenota = Vm<PrenotaViewModel>(app, vm => vm.ListaDaVisualizzare.Count > 0);
            // This barber offers a single service.
            Assert.Single(prenota.ListaDaVisualizzare);
            prenota.SelectOrderDetailCommand.Execute(prenota.ListaDaVisualizzare.First());
            prenota.AvantiCommand.Execute();
            var data = Vm<PrenotaDataViewModel>(app, vm => vm.ListaGiorni != null);
            // Entries holding DateTime.MinValue are skipped, so only real days are matched against
            // Tuesday, the day this barber is closed.
            data.SelectItemCommand.Execute(data.ListaGiorni.Single(g => g.Data != DateTime.MinValue && g.Data.DayOfWeek == DayOfWeek.Tuesday));

            var pagina = app.AttendiPagina<PrenotaOra>();
            var ora = Vm<PrenotaOraViewModel>(app, vm => vm.IsEmptyList);
            // The empty-list message is found anywhere in the page by its resource text.
            // Visibility is checked on the label's grandparent, while the list itself must be
            // hidden.
            var messaggio = Discendenti(pagina).OfType<Label>().Single(l => l.Text == Resources.AppResources.NessunaDisponibilita);
            Assert.True(((VisualElement)messaggio.Parent.Parent).IsVisible);
            Assert.False(ora.IsVisibleList);

            // The agenda of the next days, with this barber's slots of an hour: a row every half hour from 9:00 to 18:00.
            ora.SeSiLiberaCommand.Execute();
            var agenda = app.AttendiPagina<PrenotaQuando2>();
            app.Attendi(() => agenda.FindByName<View>("Animation").IsVisible, visibile => !visibile);
            var griglia = agenda.FindByName<Grid>("Griglia");
            // From 9:00 to 18:00 at two rows an hour gives 18 rows, plus the two header rows.
            Assert.Equal(2 + 18, griglia.RowDefinitions.Count);
            // A 09:30 button past the first column shows that the half-hour rows offer free
            // starts.
            Assert.Contains(griglia.Children.OfType<Button>(), b => Grid.GetColumn(b) > 0 && b.Text == "09:30");
        }

        /// <summary>
        /// Walks the element tree depth-first through LogicalChildren and yields each element
        /// before its descendants. This reaches labels nested at any depth of the page.
        /// </summary>
        private static IEnumerable<Element> Discendenti(Element elemento) =>
            new[] { elemento }.Concat(((IElementController)elemento).LogicalChildren.SelectMany(Discendenti));
    }
}
