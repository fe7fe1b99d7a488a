using System.Linq;
using Xamarin.Forms;

namespace TeldeVex.Behaviors
{
    /// <summary>
    /// An Entry that takes no digits (e.g. a town name): typed digits are dropped.
    /// </summary>
    public class NoNumbers : Behavior<Entry>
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
            if (e.NewTextValue != null && e.NewTextValue.Any(char.IsDigit))
                ((Entry)sender).Text = new string(e.NewTextValue.Where(c => !char.IsDigit(c)).ToArray());
        }
    }
}
