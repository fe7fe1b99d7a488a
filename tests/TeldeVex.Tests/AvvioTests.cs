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
        }
    }
}
