/*
 * Builds the item template for a set of sort options. Each item is a grid 120 units wide with a
 * small coloured dot at the top centre, a text label below it, and thin white separators at both
 * edges. Tapping the item runs the page view model's OrdinamentoCommand with the item as its
 * parameter. The colours and the separators' opacity come from bindings to the item's Ordinamento
 * properties.
 */
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class Prenota : ContentPage
    {
        private static DataTemplate CreaTemplateOrdinamento()
        {
            // The factory runs once for each item, so every item gets its own grid and no views
            // are shared between items.
            return new DataTemplate(() =>
            {
                var griglia = new Grid
                {
                    RowSpacing = 0d,
                    ColumnSpacing = 0d,
                    WidthRequest = 120d,
                    Margin = new Thickness(0d, 0d, 0d, 0d),
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto"),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *")
                };

                var tocco = new TapGestureRecognizer();
                // The item's binding context is the Ordinamento, so the binding walks up to the
                // nearest ancestor whose BindingContext is a PrenotaViewModel to find the command.
                tocco.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("OrdinamentoCommand",
                        source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PrenotaViewModel))));
                // The path "." binds the Ordinamento item itself as the command parameter.
                tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                griglia.GestureRecognizers.Add(tocco);

                var sfera = new BoxView
                {
                    WidthRequest = 5d,
                    HeightRequest = 5d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CornerRadius = new CornerRadius(2.5)
                };
                Grid.SetColumn(sfera, 1);
                sfera.SetBinding(VisualElement.BackgroundColorProperty, new Binding(nameof(Ordinamento.ColoreSfera)));
                griglia.Children.Add(sfera);

                var separatoreSinistro = new BoxView
                {
                    WidthRequest = 0.3,
                    Margin = new Thickness(0d, 2d, 0d, 2d),
                    Color = Color.White
                };
                // No column is set, so it stays in column 0, and spanning both rows makes it a
                // full-height edge line.
                Grid.SetRowSpan(separatoreSinistro, 2);
                separatoreSinistro.SetBinding(VisualElement.OpacityProperty, new Binding(nameof(Ordinamento.Opacity)));
                griglia.Children.Add(separatoreSinistro);

                var descrizione = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Row 1, column 1 puts the label directly under the dot.
                Grid.SetRow(descrizione, 1);
                Grid.SetColumn(descrizione, 1);
                descrizione.SetBinding(Label.TextColorProperty, new Binding(nameof(Ordinamento.ColorePeriodo)));
                descrizione.SetBinding(Label.TextProperty, new Binding(nameof(Ordinamento.descrizione)));
                griglia.Children.Add(descrizione);

                var separatoreDestro = new BoxView
                {
                    WidthRequest = 0.6,
                    Margin = new Thickness(0d, 2d, 0d, 2d),
                    Color = Color.White
                };
                Grid.SetRowSpan(separatoreDestro, 2);
                Grid.SetColumn(separatoreDestro, 2);
                // Both separators bind the same Opacity, so they fade together.
                separatoreDestro.SetBinding(VisualElement.OpacityProperty, new Binding(nameof(Ordinamento.Opacity)));
                griglia.Children.Add(separatoreDestro);

                return griglia;
            });
        }
    }
}
