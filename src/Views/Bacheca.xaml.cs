/*
 * Code-behind for a Xamarin.Forms page whose content comes from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class Bacheca : ContentPage
    {
        public Bacheca()
        {
            // Builds the page's XAML-declared elements.
            InitializeComponent();
        }
    }
}
