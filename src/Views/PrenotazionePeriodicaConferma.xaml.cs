/*
 * Builds, in code, the item template for a row of steps, where each item is a 100-unit-wide grid
 * with a thin bar above a centered caption, bound to a Step's Opacity, Colore and Descrizione.
 * Fonts and colors come from FindResource, which checks page resources before application
 * resources.
 */
using TeldeVex.Helpers;
using TeldeVex.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrenotazionePeriodicaConferma : ContentPage
    {
        private DataTemplate CreateStepTemplate()
        {
            // The factory runs once per item, so every item gets its own grid and controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    WidthRequest = 100,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                // The auto row fits the 2-unit bar, and the star row gives the caption the
                // remaining height.
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var bar = new BoxView
                {
                    HeightRequest = 2
                };
                Grid.SetRow(bar, 0);
                bar.SetBinding(VisualElement.OpacityProperty, nameof(Step.Opacity));
                bar.SetBinding(BoxView.ColorProperty, nameof(Step.Colore));
                grid.Children.Add(bar);

                // The casts on the font and color resources throw if a key holds a value of
                // another type.
                var description = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = (OnPlatform<string>)FindResource("HelveticaNeue"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    TextColor = (Color)FindResource("Giallo")
                };
                Grid.SetRow(description, 1);
                description.SetBinding(Label.TextProperty, nameof(Step.Descrizione));
                grid.Children.Add(description);

                return grid;
            });
        }

        private object FindResource(string key)
        {
            // A key in the page's own dictionary wins over the same key at application level.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The indexer throws when the key is missing here too.
            return Application.Current.Resources[key];
        }
    }
}
