/*
 * Builds a reusable DataTemplate that renders each Persona as a vertical stack of three views: an
 * SVG image bound to Image, then two small labels bound to Nome and Lavoro. Both labels take their
 * font family and text colour from dynamic resources rather than fixed values.
 */
using System.Linq;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using TeldeVex.Helpers;
using TeldeVex.Models;
using PanCakeView = Xamarin.Forms.PancakeView.PancakeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class About : ContentPage
    {
        private static DataTemplate CreatePersonaTemplate()
        {
            // The factory runs once per item, so every item gets its own view tree and the
            // bindings resolve against that item's binding context.
            return new DataTemplate(() =>
            {
                var layout = new StackLayout
                {
                    Margin = new Thickness(0, 10, 0, 10)
                };

                var image = new SvgCachedImage
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                // SvgCachedImage derives from CachedImage, so binding the inherited SourceProperty
                // feeds the bound Image value to the SVG loader.
                image.SetBinding(CachedImage.SourceProperty, nameof(Persona.Image));
                layout.Children.Add(image);

                var nome = new Label
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.End,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                // Dynamic resources are looked up at runtime by key and update if the resource
                // changes; if a key is missing, the label keeps its default.
                nome.SetDynamicResource(Label.FontFamilyProperty, "HelveticaNeue");
                nome.SetDynamicResource(Label.TextColorProperty, "GrigioChiarissimo");
                nome.SetBinding(Label.TextProperty, nameof(Persona.Nome));
                layout.Children.Add(nome);

                // The 5-unit side margins keep longer wrapped text from reaching the item's edges.
                var lavoro = new Label
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                };
                lavoro.SetDynamicResource(Label.FontFamilyProperty, "HelveticaNeue");
                lavoro.SetDynamicResource(Label.TextColorProperty, "GrigioChiarissimo");
                lavoro.SetBinding(Label.TextProperty, nameof(Persona.Lavoro));
                layout.Children.Add(lavoro);

                return layout;
            });
        }
    }
}
