namespace Backend
{
    public static partial class Api
    {
        public static void MapGestione(WebApplication app, Stato stato)
        {
        }
    }
}
