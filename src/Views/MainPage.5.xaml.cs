using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class PrenotaQuando : ContentPage
    {
        public PrenotaQuando()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
