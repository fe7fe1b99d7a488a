using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class ListinoPrestazioni : ContentPage
    {
        public ListinoPrestazioni()
        {
            // Builds the controls declared in the XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
