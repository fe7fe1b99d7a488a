/*
 * Code-behind for a page whose XAML is compiled at build time; the constructor only builds the
 * markup-defined content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using System.Runtime.CompilerServices;
using TeldeVex.Resources;
using Prism.Navigation;
using Page = Xamarin.Forms.Page;
using Syncfusion.XForms.Buttons;
using TeldeVex.Models;
using Xamarin.Essentials;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Documenti : Page
    {
        

        public Documenti()
        {
            // Builds the element tree from the compiled XAML; without this call the page stays
            // empty.
            InitializeComponent();
        }
    }
}
