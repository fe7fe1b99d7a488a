using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class DettaglioDocumento : ContentPage
    {
        public DettaglioDocumento()
        {
            // Builds the XAML tree; Prism attaches the view model from the XAML.
            InitializeComponent();
        }
    }
}
