/*
 * Tests of the home page and the pages it opens: shortcut and tab images, the side menu, About
 * with log out, the barber's notice board, feedback and the notifications popup. Each test starts
 * through AvviaLoggato, so the home page is on top. Taps go through Tocca, which ignores disabled
 * views. Elements are found by name or by type with Cerca.
 */
using System.Linq;
using Prism.Navigation;
using TeldeVex.Helpers;
using TeldeVex.UserControls;
using TeldeVex.ViewModels;
using TeldeVex.Views;
using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class HomeTests
    {
        /// <summary>The app started with the seed customer stored, as the login stores it.</summary>
        static AppAvviata AvviaLoggato()
        {
            // Only the barber ID is written, before new App(). The start then waits until the home
            // page is shown.
            var app = AppAvviata.Avvia(() => ScriviLeggiDatiLocali.ScriviID_Barbiere(1).Wait());
            app.AttendiPagina<MainPage>();
            return app;
        }

        /// <summary>A tap as the phone delivers it: a disabled view gets none.</summary>
        static void Tocca(View vista)
        {
            if (!vista.IsEnabled)
                return;
            foreach (var tocco in vista.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                tocco.SendTapped(vista);
        }

        /// <summary>
        /// Returns the first descendant of type T that meets the condition, or any one when there
        /// is no condition. It throws if none matches.
        /// </summary>
        static T Cerca<T>(Element radice, System.Func<T, bool> condizione = null) where T : Element =>
            radice.Descendants().OfType<T>().First(e => condizione == null || condizione(e));

        static View RigaMenu(MainPage home, string pagina) =>
            home.FindByName<StackLayout>("StackLayoutMenu").Children.First(r => ((Models.MenuDrawer)r.BindingContext).Pagina == pagina);

        [Fact]
        public void UnaScorciatoiaEUnaSchedaRestanoSpenteFinoAlRitornoAllaHome()
        {
            using var app = AvviaLoggato();
            var home = app.AttendiPagina<MainPage>();
            var immagine = home.FindByName<View>("ImageCommand2IsEnabled");
            var scheda = Cerca<TabbedNavigationBar>(home).FindByName<View>("ImageCommand4IsEnabled");

            // While Bacheca is open, the shortcut's container is disabled, so a second tap would
            // be ignored by Tocca. After going back, the same tap opens it again.
            Tocca(immagine);
            app.AttendiPagina<Bacheca>();
            Assert.False(home.FindByName<View>("StackLayoutCommand2IsEnabled").IsEnabled);
            new PageNavigationService(app.PaginaCorrente).GoBackAsync().Wait();
            Tocca(immagine);
            app.AttendiPagina<Bacheca>();

            new PageNavigationService(app.PaginaCorrente).GoBackAsync().Wait();
            // The About tab is disabled while About is open and enabled again after going back.
            Tocca(scheda);
            app.AttendiPagina<About>();
            Assert.False(scheda.IsEnabled);
            new PageNavigationService(app.PaginaCorrente).GoBackAsync().Wait();
            Tocca(scheda);
            app.AttendiPagina<About>();
        }

        [Fact]
        public void UnaVoceDelMenuChiudeIlMenuEApreLaSuaPagina()
        {
            using var app = AvviaLoggato();
            var home = app.AttendiPagina<MainPage>();
            var vm = (MainPageViewModel)home.BindingContext;
            // The seed menu has 12 rows.
            Assert.Equal(12, home.FindByName<StackLayout>("StackLayoutMenu").Children.Count);

            vm.ApriMenuCommand.Execute();
            Assert.True(Cerca<DrawerUC>(home).IsVisible);
            // The drawer was shown by ApriMenuCommand. Tapping a row both closes it and clears the
            // dimming of the home page.
            Tocca(RigaMenu(home, "ChatBot"));

            Assert.NotNull(app.AttendiPagina<ChatBot>().BindingContext as ChatBotViewModel);
            Assert.False(vm.IsSlideOpen);
            Assert.False(vm.OpacityMainPageForDrawerIsActive);
        }

        [Fact]
        public void IlMenuSiChiudeToccandoLAreaSopra()
        {
            using var app = AvviaLoggato();
            var home = app.AttendiPagina<MainPage>();
            var vm = (MainPageViewModel)home.BindingContext;
            var menu = Cerca<DrawerUC>(home);
            vm.ApriMenuCommand.Execute();

            // Tapping the area above the drawer closes it without navigating, so the home page
            // stays on top.
            Tocca(menu.FindByName<StackLayout>("CloseStack"));

            Assert.False(vm.IsSlideOpen);
            Assert.False(vm.OpacityMainPageForDrawerIsActive);
            Assert.False(menu.IsVisible);
            Assert.IsType<MainPage>(app.PaginaCorrente);
        }

        [Fact]
        public void AboutMostraVersioneEListeEIlLogOutTornaAFirstPage()
        {
            using var app = AvviaLoggato();
            Tocca(app.Trova<View>("ImageCommand4IsEnabled"));
            var about = app.AttendiPagina<About>();
            var etichette = about.Descendants().OfType<Label>().ToList();
            var liste = about.Descendants().OfType<CollectionView>().ToList();

            // The label that shows the app version is also the log-out control, tapped below.
            var versione = etichette.First(l => l.Text == Xamarin.Essentials.AppInfo.VersionString);
            Assert.Contains(etichette, l => l.Text == "TeldeVex");
            // The first list holds two Persona entries and the second at least one Credits entry.
            Assert.Equal(2, liste[0].ItemsSource.Cast<Models.Persona>().Count());
            Assert.NotEmpty(liste[1].ItemsSource.Cast<Models.Credits>());

            Tocca(versione);

            app.AttendiPagina<FirstPage>();
            // Log out returns to FirstPage and leaves the stored barber ID reading as 0.
            Assert.Equal(0, ScriviLeggiDatiLocali.LeggiID_Barbiere().Result);
        }

        [Fact]
        public void LaBachecaMostraIlTestoDelBarbiere()
        {
            using var app = AvviaLoggato();
            Tocca(RigaMenu(app.AttendiPagina<MainPage>(), "Bacheca"));

            var bacheca = app.AttendiPagina<Bacheca>();
            var web = Cerca<WebView>(bacheca);

            // The HTML arrives after the page opens, so Attendi polls until the source holds the
            // barber's text.
            app.Attendi(() => web.Source as HtmlWebViewSource, s => s != null && s.Html.Contains("chiusa dal 10 al 20"));
        }

        [Fact]
        public void IlFeedBackInviaIlTestoScrittoMaNonUnTestoVuoto()
        {
            using var app = AvviaLoggato();
            Tocca(RigaMenu(app.AttendiPagina<MainPage>(), "FeedBack"));
            var pagina = app.AttendiPagina<FeedBack>();
            var invia = Cerca<Button>(pagina, b => b.Text == "Invia");
            // Invia is disabled while the text is empty and is enabled by typing.
            Assert.False(invia.IsEnabled);

            pagina.FindByName<Editor>("Testo").Text = "L'app si chiude";
            Assert.True(invia.IsEnabled);
            invia.SendClicked();

            // After sending, a confirmation is shown and the app returns to the home page.
            app.AttendiMostrato("Grazie, il messaggio è stato inviato");
            app.AttendiPagina<MainPage>();
        }

        [Fact]
        public void IlPopupDelleNotificheApreLeImpostazioniOPermetteDiProseguire()
        {
            using var app = AvviaLoggato();
            new PageNavigationService(app.PaginaCorrente).NavigateAsync("PopUpAttivaNotifiche").Wait();
            var popup = app.AttendiPagina<PopUpAttivaNotifiche>();

            // Going to the settings leaves the popup on top, while continuing without
            // notifications closes it.
            Tocca(Cerca<Label>(popup, l => l.Text == "Vai alle impostazioni"));
            Assert.Same(popup, app.PaginaCorrente);
            Tocca(Cerca<Label>(popup, l => l.Text == "Continua senza notifiche"));

            app.AttendiPagina<MainPage>();
        }
    }
}
