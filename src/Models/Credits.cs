namespace TeldeVex.Models
{
    /// <summary>
    /// One line of the thanks in About: who is thanked and for what.
    /// </summary>
    public class Credits
    {
        public string Name { get; set; }
        public string Object { get; set; }
    }
}
