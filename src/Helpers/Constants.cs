namespace TeldeVex.Helpers
{
    public static class Constants
    {
        // Title of the back button on the page that follows.
        public const string BackButtonText = "";

        // How long a slot chosen in PrenotaQuando stays held for the customer.
        public const int LockDurationInMinutes = 5;
    }
}
