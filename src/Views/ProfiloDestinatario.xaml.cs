using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class ProfiloDestinatario : ContentPage
    {
        public ProfiloDestinatario()
        {
            // Builds the page in code; named controls are null before this.
            InitializeComponent();
        }
    }
}
