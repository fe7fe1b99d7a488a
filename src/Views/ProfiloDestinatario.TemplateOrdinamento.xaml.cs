/*
 * Builds in code the item template for an Ordinamento list: each item becomes a horizontal row of
 * a round marker, a thin bar and a label, all bound to that item's properties. Tapping a row runs
 * the page view model's selection command with that item.
 */
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class ProfiloDestinatario : ContentPage
    {
        private static DataTemplate CreaTemplateOrdinamento()
        {
            // The factory runs once per realized item, so each row gets its own recognizer and
            // views.
            return new DataTemplate(() =>
            {
                var tocco = new TapGestureRecognizer();
                // The command is on the page's view model, not the item, so the binding climbs to
                // the nearest ancestor whose BindingContext is a ProfiloDestinatarioViewModel.
                tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ProfiloDestinatarioViewModel.SelectPagamentoMerceCommand),
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ProfiloDestinatarioViewModel))));
                // "." passes the row's own binding context, the item itself.
                tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                // A CornerRadius of half the 20 by 20 size makes the frame a circle.
                var sfera = new Frame
                {
                    CornerRadius = 10,
                    HeightRequest = 20,
                    WidthRequest = 20,
                    Padding = 0,
                    HasShadow = false,
                    VerticalOptions = LayoutOptions.Center
                };
                sfera.SetBinding(VisualElement.BackgroundColorProperty, nameof(Ordinamento.ColoreSfera));
                sfera.SetBinding(VisualElement.OpacityProperty, nameof(Ordinamento.Opacity));

                var periodo = new BoxView
                {
                    HeightRequest = 4,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                periodo.SetBinding(BoxView.ColorProperty, nameof(Ordinamento.ColorePeriodo));

                var descrizione = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                descrizione.SetBinding(Label.TextProperty, nameof(Ordinamento.descrizione));
                descrizione.SetBinding(VisualElement.OpacityProperty, nameof(Ordinamento.Opacity));

                var riga = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Children = { sfera, periodo, descrizione }
                };
                // Attaching the recognizer to the whole row means a tap on the marker, the bar or
                // the label fires it.
                riga.GestureRecognizers.Add(tocco);

                return riga;
            });
        }
    }
}
