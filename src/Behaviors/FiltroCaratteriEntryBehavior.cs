/*
 * Filters an Entry's text as it changes. The handler is hooked on attach and unhooked on detach.
 * When the new text holds any character the subclass's predicate rejects, Text is rewritten with
 * only the accepted characters, whether they were typed or pasted.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace TeldeVex.Behaviors
{
    /// <summary>
    /// Base of the Entry behaviors that take only some characters: the others, typed or pasted, are dropped.
    /// </summary>
    public abstract class FiltroCaratteriEntryBehavior : Behavior<Entry>
    {
        private readonly Func<char, bool> _ammesso;

        protected FiltroCaratteriEntryBehavior(Func<char, bool> ammesso)
        {
            _ammesso = ammesso;
        }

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

        private void TestoCambiato(object sender, TextChangedEventArgs e)
        {
            // Setting Text raises TextChanged again, but the filtered text passes All, so the
            // second call stops here; null text is left alone. For example, with digits only,
            // "20a1" becomes "201".
            if (e.NewTextValue != null && !e.NewTextValue.All(_ammesso))
                ((Entry)sender).Text = new string(e.NewTextValue.Where(_ammesso).ToArray());
        }
    }
}
