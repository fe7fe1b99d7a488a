namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its day, month and year ("07/12/2026").
    /// </summary>
    public class DateTimeOffsetToDateStringConverter : DateTimeOffsetFormatConverter
    {
        public DateTimeOffsetToDateStringConverter() : base("dd/MM/yyyy")
        {
        }
    }
}
