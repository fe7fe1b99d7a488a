// Backend stand-in, area Premi: the functions that its pages call (filled by that area).
namespace Backend
{
    public static partial class Api
    {
        public static void MapPremi(WebApplication app, Stato stato)
        {
        }
    }
}
