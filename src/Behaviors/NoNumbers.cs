namespace TeldeVex.Behaviors
{
    /// <summary>
    /// An Entry that takes no digits (e.g. a town name).
    /// </summary>
    public class NoNumbers : FiltroCaratteriEntryBehavior
    {
        public NoNumbers() : base(c => !char.IsDigit(c))
        {
        }
    }
}
