namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its day of the month ("07").
    /// </summary>
    public class DateTimeOffsetToDayStringConverter : DateTimeOffsetFormatConverter
    {
        public DateTimeOffsetToDayStringConverter() : base("dd")
        {
        }
    }
}
