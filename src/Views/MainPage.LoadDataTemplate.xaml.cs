/*
 * Builds in code the item template for a menu list on MainPage. Each row is a 50-unit-high,
 * two-column grid holding a tinted SVG icon, a label and a thin bottom line, all bound to
 * properties of the row's item. Tapping a row runs SelectVoceMenuCommand on the nearest ancestor
 * MainPageViewModel and passes it the item. Colors and the font are looked up through
 * FindResource.
 */
using TeldeVex.ViewModels;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class MainPage : ContentPage
    {
        private object FindResource(string key)
        {
            // The page's own resources win over the application's. A key missing from the page
            // falls through to the application indexer, and nothing here catches a failed lookup
            // there.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private DataTemplate LoadDataTemplate()
        {
            // The factory runs once for each row created, so every row gets its own grid,
            // recognizer and controls, with resources resolved at that moment.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                grid.SetValue(Grid.HeightRequestProperty, 50.0);
                grid.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 0));
                grid.BackgroundColor = (Color)FindResource("ColoreDrawerUc");
                // The Auto column fits the 25-unit icon plus its 35-unit left margin, and the star
                // column gives the label the rest of the width.
                ColumnDefinitionCollection columnDefinitions = new ColumnDefinitionCollection() { new ColumnDefinition() { Width = GridLength.Auto }, new ColumnDefinition() { Width = GridLength.Star } };
                grid.ColumnDefinitions = columnDefinitions;

                TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
                // The row's binding context is the item, so the command is found by walking up to
                // an ancestor whose binding context is a MainPageViewModel.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding
                {
                    Source = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(MainPageViewModel)),
                    Path = "SelectVoceMenuCommand"
                });

                // Path "." passes the whole item as the command parameter.
                tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding
                {
                    Path = ".",
                    Mode = BindingMode.Default
                });

                grid.GestureRecognizers.Add(tapGestureRecognizer);

                var imageControl = new FFImageLoading.Svg.Forms.SvgCachedImage();
                imageControl.SetValue(WidthRequestProperty, 25.0);
                imageControl.SetValue(HeightRequestProperty, 25.0);
                imageControl.SetValue(View.MarginProperty, new Thickness(35, 0, 0, 0));
                imageControl.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
                imageControl.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
                imageControl.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, new Binding
                {
                    Path = "Icona"
                });
                // The tint paints every opaque pixel white, whatever colors the SVG has.
                imageControl.Transformations.Add(new FFImageLoading.Transformations.TintTransformation()
                {
                    EnableSolidColor = true,
                    HexColor = "#FFFFFF"
                });

                // No column is set, so the icon stays in column 0.
                grid.Children.Add(imageControl);



                var labelControl = new Label();
                
                labelControl.SetValue(Grid.ColumnProperty, 1);
                labelControl.SetValue(View.MarginProperty, new Thickness(20, 0, 0, 0));
                labelControl.SetValue(View.VerticalOptionsProperty, LayoutOptions.CenterAndExpand);
                labelControl.SetValue(Label.HorizontalTextAlignmentProperty,
                (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"));
                labelControl.SetValue(Label.VerticalTextAlignmentProperty,
                (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"));
                labelControl.BackgroundColor = (Color)FindResource("ColoreDrawerUc");
                // The cast needs the resource to be an OnPlatform<string>, which converts
                // implicitly to the current platform's string.
                labelControl.FontFamily = (OnPlatform<string>)FindResource("HelveticaNeueThin");
                labelControl.SetValue(Label.FontSizeProperty,
                (double)new FontSizeConverter().ConvertFromInvariantString("Medium"));
                labelControl.TextColor = (Color)FindResource("ColoreTesto");
                labelControl.SetBinding(Label.TextProperty, new Binding
                {
                    Path = "Descrizione"
                });

                grid.Children.Add(labelControl);

                var boxview = new BoxView();
                // Spanning both columns and aligned to the bottom, the box forms a 0.5-high
                // separator inset 20 on each side, colored by the item's LineaColorata.
                boxview.SetValue(Grid.ColumnSpanProperty, 2);
                boxview.SetValue(HeightRequestProperty, 0.5);
                boxview.SetValue(View.MarginProperty, new Thickness(20, 0, 20, 0));
                boxview.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
                boxview.SetBinding(BoxView.ColorProperty, new Binding
                {
                    Path = "LineaColorata"
                });
                grid.Children.Add(boxview);




                return grid;
            });
        }
    }
}
