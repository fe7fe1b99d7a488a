/*
 * Code-behind for a Xamarin.Forms page whose content is defined entirely in its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MieiPremi : ContentPage
    {
        public MieiPremi()
        {
            // Builds the XAML-declared controls; any named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
