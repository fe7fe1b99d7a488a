// Each barber's board and the feedback received, in the backend stand-in's state.
namespace Backend
{
    public partial class Stato
    {
        // Barber ID -> the board's HTML.
        public Dictionary<int, string> Bacheche { get; set; } = new Dictionary<int, string>();
        // Each message as it was sent: id_cliente, tipo, testo.
        public List<Dictionary<string, string>> FeedBack { get; set; } = new List<Dictionary<string, string>>();
    }
}
