using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedBack : ContentPage
    {
        public FeedBack()
        {
            // Loads the compiled XAML, whose bindings expect a FeedBackViewModel context.
            InitializeComponent();
        }
    }
}
