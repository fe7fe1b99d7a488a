using System.Security.Cryptography;
using FFImageLoading;
using TeldeVex.Helpers;
using TeldeVex.Models;
using PanCakeView = Xamarin.Forms.PancakeView.PancakeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class AggiungiUtenti : ContentPage
    {
    }
}
