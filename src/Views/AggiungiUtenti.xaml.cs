using System.Security.Cryptography;
using Essential.Interfaces.BluetoothClassic.Abstractions;
using FFImageLoading;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Syncfusion.XForms.PopupLayout;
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
