/*
 * Code-behind for a Xamarin.Forms page whose layout comes entirely from XAML compiled at build
 * time.
 */
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatBot : ContentPage
    {

        public ChatBot()
        {
            // Builds the XAML-defined elements; named controls stay null until this call.
            InitializeComponent();
        }


    }
}
