// Stand-in for the backend functions that the app calls (salon-backend, functions and passwordservice hosts):
// a small ASP.NET Core server on 127.0.0.1 serving POST /api/<Name>, with its state in memory seeded from seed.json.
// Start: dotnet run --project stubs/Backend -- 5080   (or --urls http://127.0.0.1:5080; --chiave <key>; --seed <file>)
using Backend;

var url = "http://127.0.0.1:5080";
string seed = null;
var chiave = Server.ChiaveSviluppo;
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--urls" && i + 1 < args.Length)
    {
        url = args[++i];
    }
    else if (args[i] == "--chiave" && i + 1 < args.Length)
    {
        chiave = args[++i];
    }
    else if (args[i] == "--seed" && i + 1 < args.Length)
    {
        seed = args[++i];
    }
    else if (int.TryParse(args[i], out int porta))
    {
        url = "http://127.0.0.1:" + porta;
    }
}

Server.Crea(url, seed, chiave).Run();
