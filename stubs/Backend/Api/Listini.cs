// Backend stand-in, area Listini: the functions that its pages call (filled by that area).
namespace Backend
{
    public static partial class Api
    {
        public static void MapListini(WebApplication app, Stato stato)
        {
        }
    }
}
