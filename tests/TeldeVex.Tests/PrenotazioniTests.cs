using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Prism.Navigation;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class PrenotazioniTests
    {
        // The customer of the seed, logged in at barber 1 (two postazioni, no booking timer).
        private static AppAvviata AvviaEApriPrenota()
        {
            var app = AppAvviata.Avvia();
            App.ID_Barbiere = "1";
            App.ID_ClienteNeutro = "1";
            var r = new PageNavigationService(null).NavigateAsync("/NavigationPage/Prenota").Result; if (r.Exception != null) throw r.Exception;
            return app;
        }

        private static T Vm<T>(Page pagina) => (T)pagina.BindingContext;

        private static List<DisponibilitaGiorno> Liberi(AppAvviata app, DateTime giorno) =>
            JsonConvert.DeserializeObject<List<DisponibilitaGiorno>>(app.ChiamaBackend("ListaDisponibilitaGiorno", new Dictionary<string, string>
            {
                { "id", "1" }, { "iniziogiorno", giorno.Day.ToString() }, { "iniziomese", giorno.Month.ToString() }, { "inizioanno", giorno.Year.ToString() },
                { "finegiorno", giorno.Day.ToString() }, { "finemese", giorno.Month.ToString() }, { "fineanno", giorno.Year.ToString() }
            }));

        /// <summary>Service, day, postazione, time: the page PrenotaQuando with the times of Poltrona 1 tomorrow.</summary>
        private static PrenotaQuandoViewModel ScegliFinoAllOra(AppAvviata app)
        {
            var prenota = Vm<PrenotaViewModel>(app.AttendiPagina<Prenota>());
            app.Attendi(() => prenota.ListaDaVisualizzare.Count, n => n > 0);
            prenota.SelectOrderDetailCommand.Execute(prenota.ListaDaVisualizzare.First(p => p.Descrizione == "Taglio"));
            Assert.True(prenota.IsVisibleAvanti);
            prenota.AvantiCommand.Execute();

            var data = Vm<PrenotaDataViewModel>(app.AttendiPagina<PrenotaData>());
            app.Attendi(() => data.ListaGiorni, l => l != null);
            data.SelectItemCommand.Execute(data.ListaGiorni.Single(g => g.Data == DateTime.Today.AddDays(1)));

            var postazione = Vm<PrenotaSceltaPostazioneViewModel>(app.AttendiPagina<PrenotaSceltaPostazione>());
            postazione.SelectItemCommand.Execute(postazione.ListaDaVisualizzare.Single(p => p.Descrizione == "Poltrona 1"));

            var quando = Vm<PrenotaQuandoViewModel>(app.AttendiPagina<PrenotaQuando>());
            app.Attendi(() => quando.ListaDisponibili, l => l?.Count > 0);
            return quando;
        }

        [Fact]
        public void PrenotaDalServizioAllaConfermaEIlPostoNonELiberoPiu()
        {
            using var app = AvviaEApriPrenota();
            var quando = ScegliFinoAllOra(app);
            var libero = quando.ListaDisponibili.First();
            Assert.Contains(Liberi(app, DateTime.Today.AddDays(1)), d => d.ID_Postazione == 1 && d.DataOra == libero.DataOra);

            quando.ChipsCommand.Execute(libero);
            var conferma = Vm<PrenotaConfermaViewModel>(app.AttendiPagina<PrenotaConferma>());
            Assert.Contains("Taglio", conferma.Riepilogo);
            Assert.Equal(new[] { "Taglio", DateTime.Today.AddDays(1).ToString("dd/MM"), "Poltrona 1", libero.Descrizione }, quando.ListaStepsDaVisualizzare.Select(s => s.Descrizione));
            conferma.ConfermaCommand.Execute();

            app.AttendiMostrato("Prenotazione confermata");
            Assert.DoesNotContain(Liberi(app, DateTime.Today.AddDays(1)), d => d.ID_Postazione == 1 && d.DataOra == libero.DataOra);
            var prenotazioni = app.ChiamaBackend("ListaPrenotazioni", new Dictionary<string, string>
            {
                { "id_barbiere", "1" }, { "id_postazione", "1" },
                { "iniziogiorno", libero.DataOra.Day.ToString() }, { "iniziomese", libero.DataOra.Month.ToString() }, { "inizioanno", libero.DataOra.Year.ToString() },
                { "finegiorno", libero.DataOra.Day.ToString() }, { "finemese", libero.DataOra.Month.ToString() }, { "fineanno", libero.DataOra.Year.ToString() }
            });
            Assert.Contains(JsonConvert.DeserializeObject<List<PrenotazioneInChiaro>>(prenotazioni), p => p.DataOra == libero.DataOra && !p.Locked && p.NMinuti == 30);
        }

        [Fact]
        public void NellaGrigliaSiScegliePostoLiberoENonQuelliPassatiOPresi()
        {
            using var app = AvviaEApriPrenota();
            ScegliFinoAllOra(app).SeSiLiberaCommand.Execute();
            var pagina = app.AttendiPagina<PrenotaQuando2>();
            var griglia = pagina.FindByName<Grid>("Griglia");
            // Tomorrow's columns are 2 (Poltrona 1) and 3 (Poltrona 2): the seed books Poltrona 1 at 10:00.
            var domani = app.Attendi(() => griglia.Children.OfType<Button>().Where(b => Grid.GetColumn(b) >= 2 && Grid.GetColumn(b) <= 3).ToList(), l => l.Count > 20);
            Assert.DoesNotContain(domani, b => Grid.GetColumn(b) == 2 && (b.Text == "10:00" || b.Text == "10:15"));
            Assert.Contains(domani, b => Grid.GetColumn(b) == 3 && b.Text == "10:00");
            Assert.DoesNotContain(griglia.Children.OfType<Button>(), b => Grid.GetColumn(b) < 2 && DateTime.Today + TimeSpan.Parse(b.Text) <= DateTime.Now);
            // Two header rows, then one row every half slot (15 minutes) from 9:00 to 19:00.
            Assert.Equal(2 + 40, griglia.RowDefinitions.Count);
            Assert.Equal(2, Grid.GetRow(domani.First(b => b.Text == "09:00")));

            domani.First(b => Grid.GetColumn(b) == 3 && b.Text == "10:00").SendClicked();
            var conferma = Vm<PrenotaConfermaViewModel>(app.AttendiPagina<PrenotaConferma>());
            Assert.Contains(DateTime.Today.AddDays(1).ToString("dddd dd/MM") + " 10:00", conferma.Riepilogo);
        }
    }
}
