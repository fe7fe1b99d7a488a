using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListinoArticoli : ContentPage
    {
        public ListinoArticoli()
        {
            // Builds the layout in code; named elements stay null until this runs.
            InitializeComponent();           
        }
    }
}
