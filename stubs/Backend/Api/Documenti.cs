// Backend stand-in, area Documenti: the functions that its pages call (filled by that area).
namespace Backend
{
    public static partial class Api
    {
        public static void MapDocumenti(WebApplication app, Stato stato)
        {
        }
    }
}
