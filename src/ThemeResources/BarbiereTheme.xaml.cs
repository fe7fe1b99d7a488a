using Xamarin.Forms.Xaml;

namespace TeldeVex.ThemeResources
{
    [XamlFilePath(@"ThemeResources\BarbiereTheme.xaml")]
    public partial class BarbiereTheme : Xamarin.Forms.ResourceDictionary
    {
        public BarbiereTheme() {
            // Fills the dictionary with the theme's fonts, colours and styles; otherwise it stays empty.
            InitializeComponent();
        }
    }
}
