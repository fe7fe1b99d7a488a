// Stand-in for Syncfusion's SfCircularProgressBar: a plain ContentView holding the range, the progress
// and the colours the code sets. Nothing is drawn.
using Xamarin.Forms;

namespace Syncfusion.XForms.ProgressBar
{
    public class SfCircularProgressBar : ContentView
    {
        public static readonly BindableProperty MinimumProperty = Crea(nameof(Minimum), typeof(double), 0d);
        public static readonly BindableProperty MaximumProperty = Crea(nameof(Maximum), typeof(double), 100d);
        public static readonly BindableProperty ProgressProperty = Crea(nameof(Progress), typeof(double), 0d);
        public static readonly BindableProperty ProgressColorProperty = Crea(nameof(ProgressColor), typeof(Color), Color.Default);
        public static readonly BindableProperty TrackColorProperty = Crea(nameof(TrackColor), typeof(Color), Color.Default);
        public static readonly BindableProperty ShowProgressValueProperty = Crea(nameof(ShowProgressValue), typeof(bool), true);

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }
        public Color TrackColor { get => (Color)GetValue(TrackColorProperty); set => SetValue(TrackColorProperty, value); }
        public bool ShowProgressValue { get => (bool)GetValue(ShowProgressValueProperty); set => SetValue(ShowProgressValueProperty, value); }

        private static BindableProperty Crea(string nome, System.Type tipo, object predefinito) =>
            BindableProperty.Create(nome, tipo, typeof(SfCircularProgressBar), predefinito);
    }
}
