namespace Backend
{
    public static partial class Api
    {
        public static void MapPremi(WebApplication app, Stato stato)
        {
        }
    }
}
