/*
 * Code-behind for a ContentPage whose layout comes from its XAML partial; it adds nothing beyond
 * building that markup.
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
    public partial class DettaglioDocumento : ContentPage
    {
        public DettaglioDocumento()
        {
            // Loads the XAML-defined controls, so it must run before any code uses named elements.
            InitializeComponent();
        }
        
    }
}
