/*
 * Builds the template for one credit row: a two-column grid whose labels bind to a Credits item's
 * Name and Object, styled with values that FindResource looks up on this page first and then on
 * the application.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TeldeVex.Models;

namespace TeldeVex.Views
{
    public partial class About : ContentPage
    {
        internal object LoadCreditTemplate()
        {
            // Star widths 6 and 4 split the row 60/40, so with 300 units available the name column
            // gets 180 and the object column 120.
            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, 5, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var nameLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = FindResource<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = FindResource<Color>("GrigioChiarissimo")
            };
            // The binding resolves against each row's BindingContext, so the template itself holds
            // no data.
            nameLabel.SetBinding(Label.TextProperty, nameof(Credits.Name));
            grid.Children.Add(nameLabel);

            var objectLabel = new Label
            {
                Margin = new Thickness(10, 0, 2, 0),
                HorizontalTextAlignment = TextAlignment.Start,
                FontFamily = FindResource<string>("HelveticaNeue"),
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                TextColor = FindResource<Color>("GrigioChiarissimo")
            };
            // Column 1 is the narrower right column; the name label stays in the default column 0.
            Grid.SetColumn(objectLabel, 1);
            objectLabel.SetBinding(Label.TextProperty, nameof(Credits.Object));
            grid.Children.Add(objectLabel);

            return grid;
        }

        private T FindResource<T>(string key)
        {
            // If the key is in neither dictionary, the application indexer throws.
            if (Resources == null || !Resources.TryGetValue(key, out var value))
                value = Xamarin.Forms.Application.Current.Resources[key];
            // An OnPlatform value converts implicitly to the current platform's T; any other value
            // is cast directly and throws if its type differs.
            return value is OnPlatform<T> perPiattaforma ? perPiattaforma : (T)value;
        }
    }
}
