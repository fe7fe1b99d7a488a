// Backend stand-in, area Home: the functions that its pages call (filled by that area).
namespace Backend
{
    public static partial class Api
    {
        public static void MapHome(WebApplication app, Stato stato)
        {
        }
    }
}
