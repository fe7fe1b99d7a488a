/*
 * Builds the visual for one ordering item: a grid of three columns and two rows with a tap
 * gesture, a small round dot, a centered text label and two thin white vertical separators. Each
 * child binds to properties of the item's binding context. The tap command is looked up on the
 * nearest ancestor whose binding context is a ListinoPrestazioniViewModel. The label's font comes
 * from FindStaticResource, which searches the label, the grid, parentValues and then the
 * application resources.
 */
using System.Collections.Generic;
using System.Linq;
using TeldeVex.ViewModels;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class ListinoPrestazioni : global::Xamarin.Forms.ContentPage
    {
        private sealed class TemplateOrdinamento
        {
            /// <summary>
            /// Must be non-null before LoadDataTemplate runs, because FindStaticResource
            /// concatenates it after the elements passed in.
            /// </summary>
            internal object[] parentValues;

            internal ListinoPrestazioni root;

            /// <summary>
            /// Each call builds a new grid and new children, so no element is shared between
            /// returned trees.
            /// </summary>
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.Grid grid = new Grid();
                grid.SetValue(Grid.RowSpacingProperty, 0.0);
                grid.SetValue(Grid.ColumnSpacingProperty, 0.0);
                grid.SetValue(VisualElement.WidthRequestProperty, 120.0);
                grid.SetValue(VisualElement.HeightRequestProperty, 0.0);
                grid.SetValue(View.MarginProperty, new Thickness(0.0, 0.0, 0.0, 0.0));
                // The left Auto column holds separatoreSinistro (column 0 by default), the star
                // column holds the dot and label, and the right Auto column holds
                // separatoreDestro.
                grid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *, Auto"));
                // The Auto top row holds the dot and the star bottom row takes the label.
                grid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *"));

                // The search skips ancestors whose BindingContext is not a
                // ListinoPrestazioniViewModel. This makes SelectOrdinamentoCommand resolve on the
                // page's view model instead of on the item.
                RelativeBindingSource relativeBindingSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ListinoPrestazioniViewModel));
                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectOrdinamentoCommand", source: relativeBindingSource));
                // Path "." passes the whole item binding context to the command as its parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGestureRecognizer);

                BoxView sfera = new BoxView();
                sfera.SetValue(Grid.ColumnProperty, 1);
                sfera.SetValue(VisualElement.WidthRequestProperty, 5.0);
                sfera.SetValue(VisualElement.HeightRequestProperty, 5.0);
                sfera.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
                sfera.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                sfera.SetBinding(VisualElement.BackgroundColorProperty, new Binding("ColoreSfera"));
                // A radius of 2.5 is half of the 5 by 5 size, so the box renders as a circle.
                sfera.SetValue(BoxView.CornerRadiusProperty, new CornerRadiusTypeConverter().ConvertFromInvariantString("2.5"));
                grid.Children.Add(sfera);

                BoxView separatoreSinistro = new BoxView();
                // Spanning both rows makes the line run the grid's full height, less the 2-unit
                // top and bottom margins.
                separatoreSinistro.SetValue(Grid.RowSpanProperty, 2);
                separatoreSinistro.SetValue(VisualElement.WidthRequestProperty, 0.3);
                separatoreSinistro.SetValue(View.MarginProperty, new Thickness(0.0, 2.0, 0.0, 2.0));
                // Both separators follow the item's Opacity property, so each item controls how
                // visible its borders are.
                separatoreSinistro.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
                separatoreSinistro.SetValue(BoxView.ColorProperty, Color.White);
                grid.Children.Add(separatoreSinistro);

                Label label = new Label();
                label.SetValue(Grid.RowProperty, 1);
                label.SetValue(Grid.ColumnProperty, 1);
                label.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                label.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                // The resource must be an OnPlatform<string>, or the cast throws; its implicit
                // conversion to string then supplies the current platform's font name.
                label.FontFamily = (OnPlatform<string>)FindStaticResource("HelveticaNeue", label, grid);
                label.SetBinding(Label.TextColorProperty, new Binding("ColorePeriodo"));
                label.SetBinding(Label.TextProperty, new Binding("descrizione"));
                grid.Children.Add(label);

                BoxView separatoreDestro = new BoxView();
                separatoreDestro.SetValue(Grid.RowSpanProperty, 2);
                separatoreDestro.SetValue(Grid.ColumnProperty, 2);
                separatoreDestro.SetValue(VisualElement.WidthRequestProperty, 0.6);
                separatoreDestro.SetValue(View.MarginProperty, new Thickness(0.0, 2.0, 0.0, 2.0));
                separatoreDestro.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
                separatoreDestro.SetValue(BoxView.ColorProperty, Color.White);
                grid.Children.Add(separatoreDestro);

                return grid;
            }

            private object FindStaticResource(string key, params object[] elements)
            {
                // Lookup order is the given elements, then parentValues, then the application; the
                // first match wins.
                foreach (object element in elements.Concat(parentValues))
                {
                    // Only VisualElements are checked for Resources; any other object in the
                    // sequence is skipped.
                    if (element is VisualElement resourcesProvider && resourcesProvider.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
                {
                    return applicationValue;
                }
                // Thrown when no element, parent or application dictionary has the key, and it
                // propagates out of LoadDataTemplate.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
