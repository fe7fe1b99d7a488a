/*
 * Builds a new two-row grid on each call: a thin bar whose opacity and color bind to Opacity and
 * Colore, above a centered label bound to Descrizione. Font and text color come from FindResource,
 * which checks the parent elements before the application's resources. The bindings name no
 * source, so they resolve against the grid's binding context.
 */
using Xamarin.Forms;

namespace TeldeVex.Views {
    public partial class PrenotaOra : ContentPage {
        private sealed partial class TemplateStep {

            /// <summary>
            /// FindResource searches these in array order, and the first one holding the key wins;
            /// null goes straight to the application resources.
            /// </summary>
            internal object[] parentValues;

            internal PrenotaOra root;

            internal object LoadDataTemplate() {
                var grid = new Grid {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 0, 0),
                    RowDefinitions = {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var bar = new BoxView {
                    HeightRequest = 2
                };
                Grid.SetRow(bar, 0);
                bar.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));
                bar.SetBinding(BoxView.ColorProperty, new Binding("Colore"));
                grid.Children.Add(bar);

                var label = new Label {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = (OnPlatform<string>)FindResource("HelveticaNeue"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    TextColor = (Color)FindResource("Giallo")
                };
                Grid.SetRow(label, 1);
                label.SetBinding(Label.TextProperty, new Binding("Descrizione"));
                grid.Children.Add(label);

                return grid;
            }

            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        // Entries that are not a VisualElement, or have null Resources, are
                        // skipped.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                // This indexer throws when the key is missing.
                return Application.Current.Resources[key];
            }
        }
    }
}
