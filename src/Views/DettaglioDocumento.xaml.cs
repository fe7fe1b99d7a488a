using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;

using System.Runtime.CompilerServices;
using TheChat.Core.Models;
using TheChat.Core.Services;
using TeldeVex.Resources;
using Prism.Navigation;
using Page = Xamarin.Forms.Page;
using Syncfusion.XForms.Buttons;
using TeldeVex.Models;
using Plugin.Media;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;

namespace TeldeVex.Views
{
    public partial class DettaglioDocumento : ContentPage
    {
        public DettaglioDocumento()
        {
            // Loads the declared detail layout; anything touching elements named in the markup
            // must come after this call.
            InitializeComponent();
        }
        
    }
}
