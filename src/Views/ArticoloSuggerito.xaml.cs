
using TeldeVex.Models;

using Polly.Retry;






using Xamarin.Forms;

using Xamarin.Forms.Xaml;



namespace TeldeVex.Views

{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ArticoloSuggerito : ContentPage

    {
    }
}
