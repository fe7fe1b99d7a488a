namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its month name ("dicembre").
    /// </summary>
    public class DateTimeOffsetToMonthStringConverter : DateTimeOffsetFormatConverter
    {
        public DateTimeOffsetToMonthStringConverter() : base("MMMM")
        {
        }
    }
}
