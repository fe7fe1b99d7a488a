/*
 * Only loads the page's XAML layout, which XamlCompilation compiles at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrenotaConferma : ContentPage
    {
        public PrenotaConferma()
        {
            InitializeComponent();
        }
    }
}
