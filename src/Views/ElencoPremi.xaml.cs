/*
 * Xamarin.Forms page whose content comes from its XAML markup.
 */
namespace TeldeVex.Views {
    
    
    /// <summary>
    /// ElencoPremi
    /// </summary>
    public partial class ElencoPremi : global::Xamarin.Forms.ContentPage {
        
        public ElencoPremi() {
            // Builds the XAML-declared elements, so it must run before any use of them.
            this.InitializeComponent();
        }
    }
}
