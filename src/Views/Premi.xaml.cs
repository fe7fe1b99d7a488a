/*
 * Tabbed page whose tabs and layout come from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Premi : TabbedPage
    {
        public Premi()
        {
            // Without this call, the tabs declared in XAML never get created.
            InitializeComponent();
        }
    }
}
