namespace Backend
{
    public static partial class Api
    {
        public static void MapPrenotazioni(WebApplication app, Stato stato)
        {
        }
    }
}
