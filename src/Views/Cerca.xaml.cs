using TeldeVex.Helpers;
using TeldeVex.Models;
using PanCakeView = Xamarin.Forms.PancakeView.PancakeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using FFImageLoading;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class Cerca : ContentPage
    {
    }
}
