/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class Galleria : ContentPage
    {
        public Galleria()
        {
            // Builds the XAML-declared controls, so it must run before using them.
            InitializeComponent();
        }
    }
}
