/*
 * Backs a Xamarin.Forms page; its constructor only loads the layout declared in XAML.
 */
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace TeldeVex.Views
{
    public partial class MieiDocumenti : ContentPage
    {
        public MieiDocumenti()
        {
            InitializeComponent();
        }
    }
}
