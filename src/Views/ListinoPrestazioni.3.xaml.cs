using TeldeVex.Behaviours;
using TeldeVex.Models;
using TeldeVex.Services;
using TeldeVex.ViewModels;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListinoPrestazioni : ContentPage
    {
        public ListinoPrestazioni()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Bindings resolve by name against BindingContext; the indicator, added last, draws over
        /// all three rows.
        /// </summary>
        private void InitializeComponent()
        {
            var backButton = new Button();
            backButton.SetBinding(Button.CommandProperty, nameof(ListinoPrestazioniViewModel.BackCommand));

            var ordinamenti = new CollectionView
            {
                ItemsLayout = LinearItemsLayout.Horizontal
            };
            ordinamenti.SetBinding(ItemsView.ItemsSourceProperty, nameof(ListinoPrestazioniViewModel.ListaOrdinamenti));

            var prestazioni = new CollectionView();
            prestazioni.SetBinding(ItemsView.ItemsSourceProperty, nameof(ListinoPrestazioniViewModel.ListaDaVisualizzare));

            var refreshView = new RefreshView
            {
                Content = prestazioni
            };
            refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(ListinoPrestazioniViewModel.IsRefreshing));
            refreshView.SetBinding(RefreshView.CommandProperty, nameof(ListinoPrestazioniViewModel.RefreshCommand));

            var waitingIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            waitingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ListinoPrestazioniViewModel.IsWaiting));
            waitingIndicator.SetBinding(VisualElement.IsVisibleProperty, nameof(ListinoPrestazioniViewModel.IsWaiting));

            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            grid.Children.Add(backButton, 0, 0);
            grid.Children.Add(ordinamenti, 0, 1);
            grid.Children.Add(refreshView, 0, 2);
            grid.Children.Add(waitingIndicator, 0, 0);
            Grid.SetRowSpan(waitingIndicator, 3);

            Content = grid;
        }
    }
}
