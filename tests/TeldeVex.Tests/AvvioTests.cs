using Xamarin.Forms;
using Xunit;

namespace TeldeVex.Tests
{
    public class AvvioTests
    {
        [Fact]
        public void LAppPartitaMostraLaPrimaPaginaInUnaNavigationPage()
        {
            using var app = AppAvviata.Avvia();

            Assert.Same(app.App, Application.Current);
            Assert.IsType<NavigationPage>(Application.Current.MainPage);
            // The theme is in the app's resources: the pages look their colours and styles up there.
            Assert.Equal(Color.FromHex("#000000"), Application.Current.Resources["Nero"]);
            Assert.IsType<Style>(Application.Current.Resources["Titolo"]);
        }
    }
}
