namespace Backend
{
    public static partial class Api
    {
        public static void MapHome(WebApplication app, Stato stato)
        {
        }
    }
}
