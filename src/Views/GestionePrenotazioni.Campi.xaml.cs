/*
 * Holds shared state for the GestionePrenotazioni page: a calendar event collection, an observable
 * PrenotazioneInChiaro collection, and today's date.
 */
using System;
using System.Collections.ObjectModel;
using Syncfusion.SfCalendar.XForms;
using TeldeVex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TeldeVex.Views
{
    public partial class GestionePrenotazioni : ContentPage
    {
        private readonly CalendarEventCollection _data = new();
        private ObservableCollection<PrenotazioneInChiaro> Old=new ();
        /// <summary>
        /// Set once when the page is constructed, so it does not change if the page stays open past
        /// midnight.
        /// </summary>
        private readonly DateTime _oggi = DateTime.Today;
    }
}
