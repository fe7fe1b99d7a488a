// Backend stand-in, area Gestione: the functions that its pages call (filled by that area).
namespace Backend
{
    public static partial class Api
    {
        public static void MapGestione(WebApplication app, Stato stato)
        {
        }
    }
}
