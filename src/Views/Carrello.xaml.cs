/*
 * Code-behind for a page that hides its navigation bar, builds its compiled XAML layout, then
 * binds to a new CarrelloViewModel.
 */
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Carrello : ContentPage
    {
        public Carrello()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            // Each page instance creates its own view model instance.
            BindingContext = new CarrelloViewModel();
        }
    }
}
