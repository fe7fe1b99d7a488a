/*
 * Popup page hosting a Syncfusion calendar; as its month cells load, the calendar is set to draw
 * blackout dates with stripes.
 */
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Syncfusion.SfCalendar.XForms;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpSceltaData : Xamarin.Forms.ContentPage
    {
        public PopUpSceltaData()
        {
            InitializeComponent();
        }

        private void calendar_OnMonthCellLoaded(object sender, MonthCellLoadedEventArgs e)
        {
            List<DateTime> giorniDisabilitati = new List<DateTime>();
            // This is repeated for every cell loaded and only sets how blackout dates look, not
            // which dates are blacked out.
            calendar.BlackoutDatesViewMode = BlackoutDatesViewMode.Stripes;

            var giornoSettimana = e.Date.DayOfWeek;
        }
    }
}
