using System.Linq;
using Xamarin.Forms;

namespace TeldeVex.Behaviors
{
    /// <summary>
    /// An Entry that takes digits only (e.g. a postcode): anything else typed is dropped.
    /// </summary>
    public class PlainNumericEntryBehavior : Behavior<Entry>
    {
        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);
            entry.TextChanged += TestoCambiato;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.TextChanged -= TestoCambiato;
            base.OnDetachingFrom(entry);
        }

        private static void TestoCambiato(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && !e.NewTextValue.All(char.IsDigit))
                ((Entry)sender).Text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
        }
    }
}
