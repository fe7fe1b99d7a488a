/*
 * Responds to two labels' size changes by sliding a scroll view 20 units left, and builds the item
 * template for steps: a thin bar with a description beneath it, both bound to a Step. Both
 * handlers do nothing when the bound view model's instance type is Barbiere. The template resolves
 * its font and text color through TrovaRisorsa, which checks the page's resources first and then
 * the application's.
 */
using System;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class PrenotaQuando : ContentPage
    {

        private async void LabelAlle_SizeChanged(object sender, EventArgs e)
        {
            var label = sender as Label;

            var vm = label.BindingContext as PrenotaQuandoViewModel;
            // If the view model or Instanza is null, the comparison is false and the handler
            // carries on.
            if (vm?.Instanza?.Tipo == Models.Enums.TipologiaIndirizzo.Barbiere)
                return;

            // Labels narrower than 100 units leave the scroll view where it is; wider ones start a
            // 100 ms linear slide.
            if (label.Width >= 100)
                await labelScrollView2.TranslateTo(-20, 0, 100, Easing.Linear);
        }

        /// <summary>
        /// Same logic as LabelAlle_SizeChanged, but it moves labelScrollView1.
        /// </summary>
        private async void LabelDallo_SizeChanged(object sender, EventArgs e)
        {
            var label = sender as Label;

            var vm = label.BindingContext as PrenotaQuandoViewModel;
            if (vm?.Instanza?.Tipo == Models.Enums.TipologiaIndirizzo.Barbiere)
                return;

            if (label.Width >= 100)
                await labelScrollView1.TranslateTo(-20, 0, 100, Easing.Linear);
        }

        private DataTemplate CreaTemplateStep()
        {
            // The factory runs once per created item, so each item gets its own grid and bindings.
            return new DataTemplate(() =>
            {
                // The Auto row fits the 2-unit bar, and the star row gives the description the
                // remaining height.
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

                var barra = new BoxView
                {
                    HeightRequest = 2
                };
                Grid.SetRow(barra, 0);
                barra.SetBinding(VisualElement.OpacityProperty, nameof(Step.Opacity));
                barra.SetBinding(BoxView.ColorProperty, nameof(Step.Colore));
                grid.Children.Add(barra);

                var descrizione = new Label
                {
                    Margin = new Thickness(0, 5, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Center,
                    FontFamily = (OnPlatform<string>)TrovaRisorsa("HelveticaNeue"),
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    TextColor = (Color)TrovaRisorsa("Giallo")
                };
                Grid.SetRow(descrizione, 1);
                descrizione.SetBinding(Label.TextProperty, nameof(Step.Descrizione));
                grid.Children.Add(descrizione);

                return grid;
            });
        }

        private object TrovaRisorsa(string chiave)
        {
            // Page resources come first, so a page-level key overrides an application-level one.
            if (Resources != null && Resources.TryGetValue(chiave, out var valore))
                return valore;

            return Application.Current.Resources[chiave];
        }
    }
}
