using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class ListinoPrestazioni : ContentPage
    {
        public ListinoPrestazioni()
        {
            // Builds the page's controls in code; without it the page stays empty.
            InitializeComponent();
        }
    }
}
