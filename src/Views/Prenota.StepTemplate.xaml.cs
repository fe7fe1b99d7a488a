/*
 * Builds the item template for the step strip on the booking page: each item becomes a two-row
 * grid with a thin coloured bar above a short caption. The bar's opacity and colour and the
 * caption's text come from bindings on the item's `Step`. The caption's font and colour come from
 * `FindStaticResource`, which checks the page's resources first and the application's resources
 * second.
 */
using System.Diagnostics.CodeAnalysis;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class Prenota : ContentPage
    {
        /// <summary>
        /// The factory lambda runs once per item, so every item gets its own grid, bar and label,
        /// and their bindings resolve against that item's `BindingContext`.
        /// </summary>
        private DataTemplate CreateStepTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each cell is 100 units wide; the Auto row shrinks to the bar's 2-unit height and
                // the star row gives the rest to the caption.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 0, 0),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var line = new BoxView
                {
                    HeightRequest = 2
                };
                Grid.SetRow(line, 0);
                line.SetBinding(VisualElement.OpacityProperty, nameof(Step.Opacity));
                line.SetBinding(BoxView.ColorProperty, nameof(Step.Colore));
                grid.Children.Add(line);

                var label = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(label, 1);
                // The casts assume both keys exist: the theme's font is an OnPlatform<string>, read
                // through its conversion to string, and an unknown key makes either cast throw.
                label.FontFamily = (OnPlatform<string>)FindStaticResource("HelveticaNeue");
                label.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
                label.LineBreakMode = LineBreakMode.TailTruncation;
                // Long descriptions wrap to at most two lines, and anything beyond that ends in an
                // ellipsis.
                label.MaxLines = 2;
                label.TextColor = (Color)FindStaticResource("Giallo");
                label.SetBinding(Label.TextProperty, nameof(Step.Descrizione));
                grid.Children.Add(label);

                return grid;
            });
        }

        /// <summary>
        /// A key defined on the page shadows the same key at application level.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            // The `?.` covers the case where there is no current application and returns null
            // rather than throwing.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
