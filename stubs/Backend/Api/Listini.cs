namespace Backend
{
    public static partial class Api
    {
        public static void MapListini(WebApplication app, Stato stato)
        {
        }
    }
}
