/*
 * Builds the periodic-booking confirmation page in code: a steps bar, a summary label, and Avanti
 * and Indietro buttons. Each is bound by property name to the view model that Prism attaches.
 */
using Prism.Mvvm;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class PrenotazionePeriodicaConferma : ContentPage
    {
        public PrenotazionePeriodicaConferma()
        {
            BackgroundColor = (Color)FindResource("ColoreBgPagina");
            NavigationPage.SetHasNavigationBar(this, false);
            // Prism creates the view model by naming convention and makes it the BindingContext;
            // the string bindings below resolve against it.
            ViewModelLocator.SetAutowireViewModel(this, true);

            var passi = new StackLayout { HeightRequest = 40, Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.CenterAndExpand };
            // Every step in the view model's list becomes one child of this horizontal row through
            // the bindable layout's template.
            passi.SetBinding(BindableLayout.ItemsSourceProperty, "ListaStepsDaVisualizzare");
            BindableLayout.SetItemTemplate(passi, CreateStepTemplate());

            var riepilogo = new Label { TextColor = (Color)FindResource("ColoreTesto") };
            riepilogo.SetBinding(Label.TextProperty, "Riepilogo");

            var avanti = new Button { Text = "Avanti" };
            avanti.SetBinding(Button.CommandProperty, "AvantiCommand");
            var indietro = new Button { Text = "Indietro" };
            indietro.SetBinding(Button.CommandProperty, "BackCommand");

            Content = new StackLayout
            {
                Padding = new Thickness(20, 50, 20, 20),
                Spacing = 20,
                Children = { passi, riepilogo, avanti, indietro }
            };
        }
    }
}
