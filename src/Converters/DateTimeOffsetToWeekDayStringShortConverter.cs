namespace TeldeVex.Converters
{
    /// <summary>
    /// A date to its short week day ("lun").
    /// </summary>
    public class DateTimeOffsetToWeekDayStringShortConverter : DateTimeOffsetFormatConverter
    {
        public DateTimeOffsetToWeekDayStringShortConverter() : base("ddd")
        {
        }
    }
}
