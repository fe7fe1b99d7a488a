/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpAttivaNotifiche : ContentPage
    {
        public PopUpAttivaNotifiche()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
