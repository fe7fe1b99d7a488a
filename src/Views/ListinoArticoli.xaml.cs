using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListinoArticoli : ContentPage
    {
        public ListinoArticoli()
        {
            // Loads the XAML layout; named elements stay null until this runs.
            InitializeComponent();           
        }
    }
}
