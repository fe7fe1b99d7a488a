using TeldeVex.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace TeldeVex.Views
{
    public partial class About : ContentPage
    {
    }
}
