// Stand-in for Syncfusion's SfSegmentedControl: a plain ContentView holding the segments (ItemsSource)
// and the look the code sets; a new SelectedIndex (from a binding, code or a tap) raises SelectionChanged.
// Nothing is drawn.
using System;
using System.Collections;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public int Index { get; set; }
    }

    public class SelectionIndicatorSettings : BindableObject
    {
        public Color Color { get; set; }
    }

    public class SfSegmentedControl : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfSegmentedControl), -1, BindingMode.TwoWay,
                propertyChanged: (controllo, vecchio, nuovo) => ((SfSegmentedControl)controllo).SelezioneCambiata((int)nuovo));

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfSegmentedControl), null);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        /// <summary>
        /// These are plain properties here, so a XAML binding cannot target them; in Syncfusion's
        /// control they are bindable properties.
        /// </summary>
        public Color BorderColor { get; set; }
        public double CornerRadius { get; set; }
        public Color FontColor { get; set; }
        public double SegmentHeight { get; set; }
        public Color SelectionTextColor { get; set; }
        public int VisibleSegmentsCount { get; set; }
        public Color Color { get; set; }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; } = new SelectionIndicatorSettings();

        private void SelezioneCambiata(int indice)
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { Index = indice });
        }
    }
}
