/*
 * Xamarin.Forms page whose constructor only loads its XAML-declared layout.
 */
using Xamarin.Forms;

namespace TeldeVex.Views {
    public partial class PrenotaSceltaPostazione : ContentPage {
        public PrenotaSceltaPostazione() {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
