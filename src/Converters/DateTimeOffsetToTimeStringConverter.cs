namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its time ("15:30").
    /// </summary>
    public class DateTimeOffsetToTimeStringConverter : DateTimeOffsetFormatConverter
    {
        public DateTimeOffsetToTimeStringConverter() : base("HH:mm")
        {
        }
    }
}
