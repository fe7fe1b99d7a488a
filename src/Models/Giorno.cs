/*
 * A day offered to the customer, with its text and the colours of its box and label; both colours
 * start white until the day is marked.
 */
using System;
using Xamarin.Forms;

namespace TeldeVex.Models
{
    /// <summary>A day the customer can pick.</summary>
    public class Giorno
    {
        public DateTime Data { get; set; }

        public string Descrizione { get; set; }

        public Color ColoreBoxView { get; set; } = Color.White;

        public Color ColoreDescrizione { get; set; } = Color.White;
    }
}
