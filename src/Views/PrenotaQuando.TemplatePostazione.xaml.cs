/*
 * Builds the row template for a list of Postazione items: each row is a horizontal strip with a
 * coloured dot followed by three labels. Every visual property is bound by path name, so the row
 * updates from whatever object becomes the cell's BindingContext.
 */
namespace TeldeVex.Views
{
    using Prism.Navigation;
    using TeldeVex.Models;
    using Xamarin.Forms;
    using Syncfusion.SfCalendar.XForms;
    using TeldeVex.Resources;

    public partial class PrenotaQuando : ContentPage
    {
        private static DataTemplate CreaTemplatePostazione()
        {
            // The factory lambda runs once per realised cell, so each row gets its own views
            // rather than sharing one instance.
            return new DataTemplate(() =>
            {
                // CornerRadius is half the 16-unit size, which turns the square BoxView into a
                // circle.
                var sfera = new BoxView
                {
                    WidthRequest = 16,
                    HeightRequest = 16,
                    CornerRadius = 8,
                    VerticalOptions = LayoutOptions.Center
                };
                sfera.SetBinding(BoxView.ColorProperty, nameof(Postazione.ColoreSfera));

                var descrizione = new Label();
                // All three labels bind TextColor to the same property, so one colour change
                // restyles the whole row text.
                descrizione.SetBinding(Label.TextColorProperty, nameof(Postazione.ColoreDescrizione));
                descrizione.SetBinding(Label.TextProperty, nameof(Postazione.Descrizione));

                var descrizioneGiorno = new Label();
                descrizioneGiorno.SetBinding(Label.TextColorProperty, nameof(Postazione.ColoreDescrizione));
                descrizioneGiorno.SetBinding(Label.TextProperty, nameof(Postazione.DescrizioneGiorno));
                // Only the day-description label can be hidden; the day label beside it stays
                // visible regardless.
                descrizioneGiorno.SetBinding(VisualElement.IsVisibleProperty, nameof(Postazione.IsVisibleGiorno));

                var giorno = new Label();
                giorno.SetBinding(Label.TextColorProperty, nameof(Postazione.ColoreDescrizione));
                giorno.SetBinding(Label.TextProperty, nameof(Postazione.Giorno));

                return new ViewCell
                {
                    View = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        Children =
                        {
                            sfera,
                            descrizione,
                            descrizioneGiorno,
                            giorno
                        }
                    }
                };
            });
        }
    }
}
