// Stand-in for Syncfusion's SfChipGroup: shows one Button (a chip) per item of ItemsSource inside
// ChipLayout, with the text of the item's DisplayMemberPath; tapping an Action chip runs Command with
// the item. The chips follow the collection when it changes.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum SfChipsType
    {
        Input,
        Choice,
        Filter,
        Action
    }

    public class SfChipGroup : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = Crea(nameof(ItemsSource), typeof(IEnumerable), null);
        public static readonly BindableProperty CommandProperty = Crea(nameof(Command), typeof(ICommand), null);
        public static readonly BindableProperty DisplayMemberPathProperty = Crea(nameof(DisplayMemberPath), typeof(string), null);
        public static readonly BindableProperty TypeProperty = Crea(nameof(Type), typeof(SfChipsType), SfChipsType.Input);
        public static readonly BindableProperty ChipLayoutProperty = Crea(nameof(ChipLayout), typeof(Layout<View>), null);
        public static readonly BindableProperty ChipBackgroundColorProperty = Crea(nameof(ChipBackgroundColor), typeof(Color), Color.Default);
        public static readonly BindableProperty ChipTextColorProperty = Crea(nameof(ChipTextColor), typeof(Color), Color.Default);
        public static readonly BindableProperty ChipTextSizeProperty = Crea(nameof(ChipTextSize), typeof(double), 14d);
        public static readonly BindableProperty ChipPaddingProperty = Crea(nameof(ChipPadding), typeof(Thickness), default(Thickness));

        private INotifyCollectionChanged _osservata;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public string DisplayMemberPath { get => (string)GetValue(DisplayMemberPathProperty); set => SetValue(DisplayMemberPathProperty, value); }
        public SfChipsType Type { get => (SfChipsType)GetValue(TypeProperty); set => SetValue(TypeProperty, value); }
        public Layout<View> ChipLayout { get => (Layout<View>)GetValue(ChipLayoutProperty); set => SetValue(ChipLayoutProperty, value); }
        public Color ChipBackgroundColor { get => (Color)GetValue(ChipBackgroundColorProperty); set => SetValue(ChipBackgroundColorProperty, value); }
        public Color ChipTextColor { get => (Color)GetValue(ChipTextColorProperty); set => SetValue(ChipTextColorProperty, value); }
        public double ChipTextSize { get => (double)GetValue(ChipTextSizeProperty); set => SetValue(ChipTextSizeProperty, value); }
        public Thickness ChipPadding { get => (Thickness)GetValue(ChipPaddingProperty); set => SetValue(ChipPaddingProperty, value); }

        private static BindableProperty Crea(string nome, System.Type tipo, object predefinito) =>
            BindableProperty.Create(nome, tipo, typeof(SfChipGroup), predefinito, propertyChanged: (gruppo, vecchio, nuovo) => ((SfChipGroup)gruppo).CreaChip());

        private void CreaChip()
        {
            if (_osservata != null)
            {
                _osservata.CollectionChanged -= CollezioneCambiata;
            }
            _osservata = ItemsSource as INotifyCollectionChanged;
            if (_osservata != null)
            {
                _osservata.CollectionChanged += CollezioneCambiata;
            }

            var contenitore = ChipLayout ?? new StackLayout();
            contenitore.Children.Clear();
            foreach (var elemento in ItemsSource ?? new object[0])
            {
                var chip = new Button
                {
                    Text = TestoDi(elemento),
                    BackgroundColor = ChipBackgroundColor,
                    TextColor = ChipTextColor,
                    FontSize = ChipTextSize,
                    Padding = ChipPadding,
                    BindingContext = elemento
                };
                // Only Action chips react to a tap in this stub; Syncfusion's chip group also
                // removes an Input chip through its close icon and selects Choice and Filter
                // chips, which here do nothing.
                chip.Clicked += (mittente, argomenti) =>
                {
                    if (Type == SfChipsType.Action && Command?.CanExecute(elemento) == true)
                    {
                        Command.Execute(elemento);
                    }
                };
                contenitore.Children.Add(chip);
            }
            Content = contenitore;
        }

        private void CollezioneCambiata(object mittente, NotifyCollectionChangedEventArgs argomenti) => CreaChip();

        private string TestoDi(object elemento)
        {
            if (elemento == null || string.IsNullOrEmpty(DisplayMemberPath))
            {
                return elemento?.ToString();
            }
            return elemento.GetType().GetProperty(DisplayMemberPath)?.GetValue(elemento)?.ToString();
        }
    }
}
