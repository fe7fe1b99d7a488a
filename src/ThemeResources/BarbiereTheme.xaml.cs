using Xamarin.Forms.Xaml;

namespace TeldeVex.ThemeResources
{
    [XamlFilePath(@"ThemeResources\BarbiereTheme.xaml")]
    public partial class BarbiereTheme : Xamarin.Forms.ResourceDictionary
    {
        public BarbiereTheme() {
            // Loads the theme's entries from the markup; otherwise the dictionary stays empty.
            InitializeComponent();
        }
    }
}
