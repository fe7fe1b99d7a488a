namespace TeldeVex.Models
{
    /// <summary>
    /// A folder or a file among the customer's files.
    /// </summary>
    public class ElementoBlob
    {
        public string Nome { get; set; }
        public string ImageFolder { get; set; }
        // The file's address; null for a folder.
        public string Url { get; set; }
    }
}
