// The host's part, as the phone does it: sets up the platform stand-in, points the backend settings where it is told,
// creates and starts App, and prints each page it shows and each alert it raises (answered with their cancel button).
// Usage: dotnet run --project stubs/Host -- [backend address, e.g. http://127.0.0.1:5080] [seconds to run, default 5]
using System;
using System.Threading;
using Prism.Navigation;
using TeldeVex;
using Xamarin.Forms;

if (args.Length > 0)
    App.IndirizzoSalonBackend = App.IndirizzoFunctions = App.IndirizzoPasswordService = args[0].TrimEnd('/');
var secondi = args.Length > 1 ? int.Parse(args[1]) : 5;

Platform.Piattaforma.Avvia();
Platform.Piattaforma.Mostrato = Console.WriteLine;
var app = new App();
Platform.Piattaforma.Collega(app);
Page mostrata = null;
for (var fine = DateTime.UtcNow.AddSeconds(secondi); DateTime.UtcNow < fine; Thread.Sleep(100))
{
    var pagina = PageNavigationService.PaginaInCima(app.MainPage);
    if (pagina != mostrata)
        Console.WriteLine("Page: " + (pagina?.GetType().FullName ?? "(none)"));
    mostrata = pagina;
}
