namespace Backend
{
    public static partial class Api
    {
        public static void MapDocumenti(WebApplication app, Stato stato)
        {
        }
    }
}
