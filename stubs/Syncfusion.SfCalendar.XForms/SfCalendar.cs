// Stand-in for Syncfusion's SfCalendar: a plain ContentView holding the selected date and the settings
// the code sets. A new SelectedDate (from a binding, code or a tap) raises SelectionChanged and runs
// SelectionChangedCommand; each day cell of the month shown raises OnMonthCellLoaded when the calendar
// is placed in a page and when the selection moves to another month. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum SelectionMode
    {
        SingleSelection,
        MultiSelection,
        RangeSelection
    }

    public enum BlackoutDatesViewMode
    {
        Strikethrough,
        Stripes
    }

    public class MonthCellLoadedEventArgs : EventArgs
    {
        public DateTime Date { get; set; }
    }

    // The calendar's collection of events; the code only creates one.
    public class CalendarEventCollection
    {
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public IList<DateTime> DateAdded { get; set; }

        public IList<DateTime> DateRemoved { get; set; }
    }

    public class MonthViewSettings : BindableObject
    {
        public Color CurrentMonthBackgroundColor { get; set; }
        public Color CurrentMonthTextColor { get; set; }
        public Color DateSelectionColor { get; set; }
        public Color DayHeaderBackgroundColor { get; set; }
        public Color DayHeaderTextColor { get; set; }
        public Color HeaderBackgroundColor { get; set; }
        public Color HeaderTextColor { get; set; }
        public Color PreviousMonthBackgroundColor { get; set; }
        public Color SelectedDayTextColor { get; set; }
        public Color TodaySelectionBackgroundColor { get; set; }
        public Color TodaySelectionTextColor { get; set; }
        public Color TodayTextColor { get; set; }
        public Color WeekEndBackgroundColor { get; set; }
        public Color WeekEndTextColor { get; set; }
    }

    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty SelectedDateProperty =
            BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay,
                propertyChanged: (calendario, vecchia, nuova) => ((SfCalendar)calendario).SelezioneCambiata((DateTime?)vecchia, (DateTime?)nuova));

        public static readonly BindableProperty SelectionChangedCommandProperty =
            BindableProperty.Create(nameof(SelectionChangedCommand), typeof(ICommand), typeof(SfCalendar), null);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<MonthCellLoadedEventArgs> OnMonthCellLoaded;

        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public ICommand SelectionChangedCommand { get => (ICommand)GetValue(SelectionChangedCommandProperty); set => SetValue(SelectionChangedCommandProperty, value); }
        /// <summary>
        /// Kept but ignored: SelectedDate always carries a single date, while Syncfusion's calendar
        /// fills SelectedDates for MultiSelection and SelectedRange for RangeSelection.
        /// </summary>
        public SelectionMode SelectionMode { get; set; }
        public bool ShowYearView { get; set; } = true;
        public BlackoutDatesViewMode BlackoutDatesViewMode { get; set; }
        public MonthViewSettings MonthViewSettings { get; set; } = new MonthViewSettings();

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (Parent != null)
            {
                CaricaCelle(SelectedDate ?? DateTime.Today);
            }
        }

        private void SelezioneCambiata(DateTime? vecchia, DateTime? nuova)
        {
            var argomenti = new SelectionChangedEventArgs
            {
                DateAdded = nuova.HasValue ? new List<DateTime> { nuova.Value } : new List<DateTime>(),
                DateRemoved = vecchia.HasValue ? new List<DateTime> { vecchia.Value } : new List<DateTime>()
            };
            SelectionChanged?.Invoke(this, argomenti);
            if (SelectionChangedCommand?.CanExecute(argomenti) == true)
            {
                SelectionChangedCommand.Execute(argomenti);
            }
            var mesePrima = vecchia ?? DateTime.Today;
            if (nuova.HasValue && Parent != null && (nuova.Value.Year != mesePrima.Year || nuova.Value.Month != mesePrima.Month))
            {
                CaricaCelle(nuova.Value);
            }
        }

        private void CaricaCelle(DateTime giorno)
        {
            var primo = new DateTime(giorno.Year, giorno.Month, 1);
            // Only the days of the month itself are raised, so 28 to 31 calls; Syncfusion's
            // calendar also loads the leading and trailing days of the neighbouring months that
            // fill its grid.
            for (var data = primo; data.Month == primo.Month; data = data.AddDays(1))
            {
                OnMonthCellLoaded?.Invoke(this, new MonthCellLoadedEventArgs { Date = data });
            }
        }
    }
}
