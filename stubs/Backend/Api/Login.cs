namespace Backend
{
    public static partial class Api
    {
        public static void MapLogin(WebApplication app, Stato stato)
        {
        }
    }
}
