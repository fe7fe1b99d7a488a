/*
 * Builds the detail page's layout in code: a header row with a back button and a date label, and
 * below it one grid cell that stacks the list, an empty-state view and a loading indicator. Every
 * binding gives only a property path, so all of them resolve against the page's BindingContext.
 * ListaVuota switches between the list and the empty-state view, and IsWaiting drives the
 * spinners.
 */
using TeldeVex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class DettaglioDocumento : ContentPage
    {
        private void CreaLayout()
        {
            var indietro = new Button { Text = "<", HorizontalOptions = LayoutOptions.Start };
            indietro.SetBinding(Button.CommandProperty, nameof(DettaglioDocumentoViewModel.BackCommand));

            var data = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.CenterAndExpand };
            data.SetBinding(Label.TextProperty, nameof(DettaglioDocumentoViewModel.Data));

            var intestazione = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children = { indietro, data }
            };

            var listaRefresh = new RefreshView();
            // IsWaiting drives this pull spinner, the empty view's and the centred indicator.
            listaRefresh.SetBinding(RefreshView.IsRefreshingProperty, nameof(DettaglioDocumentoViewModel.IsWaiting));
            listaRefresh.SetBinding(RefreshView.CommandProperty, nameof(DettaglioDocumentoViewModel.RefreshCommand));
            // When ListaVuota is true, this trigger hides the list. The empty view's visibility
            // binding below is its complement, so only one of the two shows at a time.
            listaRefresh.Triggers.Add(new DataTrigger(typeof(RefreshView))
            {
                Binding = new Binding(nameof(DettaglioDocumentoViewModel.ListaVuota)),
                Value = true,
                Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = false } }
            });

            var lista = new CollectionView();
            lista.SetBinding(ItemsView.ItemsSourceProperty, nameof(DettaglioDocumentoViewModel.ListaDaVisualizzare));
            listaRefresh.Content = lista;

            var vuotaRefresh = new RefreshView();
            vuotaRefresh.SetBinding(VisualElement.IsVisibleProperty, nameof(DettaglioDocumentoViewModel.ListaVuota));
            vuotaRefresh.SetBinding(RefreshView.IsRefreshingProperty, nameof(DettaglioDocumentoViewModel.IsWaiting));
            vuotaRefresh.SetBinding(RefreshView.CommandProperty, nameof(DettaglioDocumentoViewModel.RefreshCommand));

            // Wrapping the empty content in a ScrollView gives the RefreshView scrollable content,
            // so the pull-to-refresh gesture can still work when there are no items.
            var vuotaScroll = new ScrollView();
            vuotaScroll.SetBinding(VisualElement.IsVisibleProperty, nameof(DettaglioDocumentoViewModel.ListaVuota));

            var vuotaContenuto = new StackLayout();
            vuotaContenuto.SetBinding(VisualElement.IsVisibleProperty, nameof(DettaglioDocumentoViewModel.ListaVuota));

            vuotaScroll.Content = vuotaContenuto;
            vuotaRefresh.Content = vuotaScroll;

            var attesa = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            attesa.SetBinding(ActivityIndicator.IsRunningProperty, nameof(DettaglioDocumentoViewModel.IsWaiting));
            attesa.SetBinding(VisualElement.IsVisibleProperty, nameof(DettaglioDocumentoViewModel.IsWaiting));

            // The Auto row fits the header's height, and the Star row gives the rest of the page
            // to the content.
            var griglia = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            griglia.Children.Add(intestazione, 0, 0);
            // These three share cell (0,1) and are drawn in the order added. The indicator comes
            // last, so it sits over whichever view is visible.
            griglia.Children.Add(listaRefresh, 0, 1);
            griglia.Children.Add(vuotaRefresh, 0, 1);
            griglia.Children.Add(attesa, 0, 1);

            // Assigning Content replaces anything the page showed before with this grid.
            Content = griglia;
        }
    }
}
