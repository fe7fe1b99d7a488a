/*
 * A full page without a navigation bar whose OK button drops the whole navigation stack back to
 * its root page.
 */
using Xamarin.Forms;

namespace TeldeVex.Views.Popup
{
    /// <summary>Tells the customer that the time to book the slot held has run out.</summary>
    public class PopupScadutoPrenotaQuando : ContentPage
    {
        public PopupScadutoPrenotaQuando()
        {
            BackgroundColor = (Color)Application.Current.Resources["ColoreBgPagina"];
            NavigationPage.SetHasNavigationBar(this, false);
            var chiudi = new Button { Text = "OK" };
            // Popping to the root leaves every booking page on the stack, not just this one.
            chiudi.Clicked += async (sender, e) => await Navigation.PopToRootAsync();
            Content = new StackLayout
            {
                Padding = new Thickness(20, 50, 20, 20),
                Spacing = 20,
                Children =
                {
                    new Label { TextColor = Color.White, Text = "Il tempo per prenotare l'orario scelto è scaduto: sceglilo di nuovo per favore." },
                    chiudi
                }
            };
        }
    }
}
