using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class About : ContentPage
    {
        public About()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
