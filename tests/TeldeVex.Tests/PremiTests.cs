/*
 * Checks the rewards pages for a customer and barber written to the device before start, with no
 * pass through the login screen. ApriPremi navigates from the current page to Premi with a Prism
 * PageNavigationService and returns once no tab's view model reports IsWaiting, so each test reads
 * finished data: points and next reward, the reward list, and the rewards won.
 */
using System.Linq;
using Prism.Navigation;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class PremiTests
    {
        // Started as after a login: the customer and the barber stored on the device as the login stores them.
        static AppAvviata AvviaConCliente(int id_cliente = 1, int id_barbiere = 1) => AppAvviata.Avvia(() =>
        {
            // Wait makes both values written before the app starts reading them.
            Helpers.ScriviLeggiDatiLocali.ScriviID_ClienteNeutro(id_cliente).Wait();
            Helpers.ScriviLeggiDatiLocali.ScriviID_Barbiere(id_barbiere).Wait();
        });

        // Opens rewards as the home menu does, and gives back its three tabs once they have read their data.
        static (Page Home, Premi Premi) ApriPremi(AppAvviata app)
        {
            var home = app.PaginaCorrente;
            // Result blocks until navigation ends; on failure its exception becomes the assert
            // message.
            var esito = new PageNavigationService(home).NavigateAsync("Premi").Result;
            Assert.True(esito.Success, esito.Exception?.ToString());
            // The page the user sees is the first tab.
            var premi = (Premi)app.AttendiPagina<SituazionePremi>().Parent;
            // The view models are read as dynamic since the three tabs have different types; each
            // must expose IsWaiting.
            app.Attendi(() => premi.Children.Select(t => (dynamic)t.BindingContext).ToList(), vm => vm.All(v => !v.IsWaiting));
            return (home, premi);
        }

        [Fact]
        public void IPremiMostranoPuntiProssimoPremioElencoEPremiVintiEIndietroTornaAllaHome()
        {
            using var app = AvviaConCliente();
            var (home, premi) = ApriPremi(app);

            var situazione = (SituazionePremiViewModel)premi.Children[0].BindingContext;
            Assert.Equal(120, situazione.NPunti);
            Assert.Equal(150, situazione.NPuntiProssimo);
            Assert.Equal("Taglio omaggio", situazione.DescrizioneProssimo);

            var elenco = (ElencoPremiViewModel)premi.Children[1].BindingContext;
            Assert.True(elenco.ListaPremiIsVisible);
            Assert.Equal(new[] { "Cera opaca in regalo", "Taglio omaggio", "Taglio e barba omaggio" }, elenco.ListaPremi.Select(p => p.Descrizione));
            Assert.Equal(new[] { 100, 150, 300 }, elenco.ListaPremi.Select(p => p.NPunti));
            Assert.Equal(Color.FromHex("#C19556"), elenco.ListaPremi[1].Colore);

            var miei = (MieiPremiViewModel)premi.Children[2].BindingContext;
            Assert.True(miei.ListaMieiPremiIsVisible);
            var vinto = Assert.Single(miei.ListaPremiCliente);
            Assert.Equal(("Cera opaca in regalo", 100, true), (vinto.DescrizionePremio, vinto.NPunti, vinto.Consegnato));
            Assert.Empty(app.Mostrati);

            situazione.BackCommand.Execute();
            // BackCommand on the first tab must return to the page Premi was opened from.
            app.Attendi(() => app.PaginaCorrente, p => p == home);
        }

        [Fact]
        public void SenzaPremiVintiIMieiPremiLoDicono()
        {
            // With barber 2 the customer has won nothing, and the reward list is hidden too.
            using var app = AvviaConCliente(id_barbiere: 2);
            var (_, premi) = ApriPremi(app);

            var miei = (MieiPremiViewModel)premi.Children[2].BindingContext;
            Assert.Empty(miei.ListaPremiCliente);
            Assert.False(miei.ListaMieiPremiIsVisible);
            Assert.False(((ElencoPremiViewModel)premi.Children[1].BindingContext).ListaPremiIsVisible);
        }

        [Fact]
        public void UnClienteCheIlBackendNonConosceHaLeListeVuote()
        {
            // For customer 99 the points are 0 and the next reward has no description.
            using var app = AvviaConCliente(id_cliente: 99);
            var (_, premi) = ApriPremi(app);

            var situazione = (SituazionePremiViewModel)premi.Children[0].BindingContext;
            Assert.Equal((0, 0, null), (situazione.NPunti, situazione.NPuntiProssimo, situazione.DescrizioneProssimo));
            Assert.False(((MieiPremiViewModel)premi.Children[2].BindingContext).ListaMieiPremiIsVisible);
        }
    }
}
