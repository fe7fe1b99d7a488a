/*
 * Listens for "Scuoti" messages from FirstPageViewModel and shakes the named entry field on the
 * main thread.
 */
using TeldeVex.ViewModels;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class FirstPage : ContentPage
    {
        /// <summary>Builds the XAML layout, and shakes the field that its view model asks for.</summary>
        public FirstPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<FirstPageViewModel, string>(this, "Scuoti", (viewModel, proprieta) =>
            {
                // Only messages from this page's own view model act; messages from any other
                // FirstPageViewModel instance are ignored.
                if (viewModel == BindingContext)
                {
                    Device.BeginInvokeOnMainThread(() => Scuoti(proprieta));
                }
            });
        }

        async void Scuoti(string proprieta)
        {
            // Any name not listed, including an unknown one, shakes EntryNome.
            View campo = proprieta switch
            {
                nameof(FirstPageViewModel.Password) => EntryPassword,
                nameof(FirstPageViewModel.NCellulare) => EntryNCellulare,
                nameof(FirstPageViewModel.Cognome) => EntryCognome,
                nameof(FirstPageViewModel.Email1) => EntryEmail,
                _ => EntryNome,
            };
            // Five 50 ms moves (left 15, right 15, left 10, right 10, back to 0) make about a 250
            // ms shake that ends where it started.
            await campo.TranslateTo(-15, 0, 50);
            await campo.TranslateTo(15, 0, 50);
            await campo.TranslateTo(-10, 0, 50);
            await campo.TranslateTo(10, 0, 50);
            await campo.TranslateTo(0, 0, 50);
        }
    }
}
