namespace TeldeVex.Behaviors
{
    /// <summary>
    /// An Entry that takes digits only (e.g. a postcode).
    /// </summary>
    public class PlainNumericEntryBehavior : FiltroCaratteriEntryBehavior
    {
        public PlainNumericEntryBehavior() : base(char.IsDigit)
        {
        }
    }
}
