/*
 * Builds the item template for a list of day slots, where each item becomes a small grid with a
 * colored dot at the top center, a text label below it and thin white bars at the left and right
 * edges. The dot color, label text, label color and bar opacity are all bound to properties of the
 * item. Tapping anywhere on the grid runs the page view model's command with the tapped item as
 * its parameter.
 */
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class PrenotaOra 
    {
        /// <summary>
        /// Each call returns a new DataTemplate, and its factory runs once for every item shown.
        /// </summary>
        private DataTemplate FasciaGiornoTemplate()
        {
            return new DataTemplate(() =>
            {
                // The three columns hold the left bar, the content and the right bar, and the two
                // rows hold the dot and then the label.
                var OuterFrame = new Grid
                {
                    Margin = new Thickness(0,0,0,0),
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    WidthRequest = 100,
                    HeightRequest = 0,

                    ColumnDefinitions =
                    {
                        new ColumnDefinition {Width = GridLength.Auto },
                        new ColumnDefinition {Width = GridLength.Star },
                        new ColumnDefinition {Width = GridLength.Auto },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition {Height = GridLength.Auto },
                        new RowDefinition {Height = GridLength.Star },
                    }
                };
                var TapGestureFrame = new TapGestureRecognizer();
                // The item's own binding context is the data item, so the command is looked up on
                // the nearest ancestor whose context is the view model.
                TapGestureFrame.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("FasciaGiornoCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(PrenotaOraViewModel))));
                // The "." path passes the item itself as the command parameter.
                TapGestureFrame.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                OuterFrame.GestureRecognizers.Add(TapGestureFrame);
                // A corner radius of half the 5-unit side turns the box into a round dot; no row
                // is set, so it sits in row 0.
                var SfView = new BoxView
                {
                    WidthRequest = 5,
                    HeightRequest = 5,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    CornerRadius = new CornerRadius(2.5),

                }; SfView.SetBinding(BoxView.BackgroundColorProperty, new Binding("ColoreSfera"));
                Grid.SetColumn(SfView, 1);
                OuterFrame.Children.Add(SfView);

                // No column is set, so the bar goes in column 0.
                var LeftBar = new BoxView
                {
                    WidthRequest=0.3,
                    Margin = new Thickness(0,2,0,2),
                    Color=Color.White,

                }; LeftBar.SetBinding(BoxView.OpacityProperty, new Binding("Opacity"));
                Grid.SetRowSpan(LeftBar, 2);
                OuterFrame.Children.Add(LeftBar);

                // The label goes in row 1 of the middle column, below the dot.
                var Label = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                };
                Grid.SetRow(Label, 1);
                Grid.SetColumn(Label, 1);
                Label.SetBinding(Label.TextColorProperty, new Binding("ColorePeriodo"));
                Label.SetBinding(Label.TextProperty, new Binding("descrizione"));
                OuterFrame.Children.Add(Label);

                //Adding RightBar:

                var RightBar = new BoxView
                {
                    WidthRequest = 0.6,
                    Margin = new Thickness(0, 2, 0, 2),
                    Color = Color.White,

                }; RightBar.SetBinding(BoxView.OpacityProperty, new Binding("Opacity"));
                Grid.SetRowSpan(RightBar, 2);
                Grid.SetColumn(RightBar, 2);
                OuterFrame.Children.Add(RightBar);


                return OuterFrame;
            });

        }
    }
}
