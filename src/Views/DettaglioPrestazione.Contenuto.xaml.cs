/*
 * Builds the service detail page in code: a scroll view that stacks a back button, an image, text
 * labels and a photo carousel, each bound by property name to the page's binding context.
 * CreaContenuto assembles the tree and stores the indicator in a field, linking it to the carousel
 * so its dots follow the current photo. CreaTemplateFoto renders each photo inside a thin border.
 * FotoDataTemplate reuses that template and adds a tap that sends the photo to the page view
 * model.
 */
using Syncfusion.XForms.Border;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class DettaglioPrestazione : ContentPage
    {
        /// <summary>
        /// Reassigned on every CreaContenuto call, so it refers to the indicator of the most
        /// recently built tree.
        /// </summary>
        private IndicatorView indicatorView;

        private View CreaContenuto()
        {
            var btnIndietro = new Button { Text = "Indietro" };
            // Bindings name properties as strings, so a renamed view-model property just leaves
            // the control empty, with no compile-time error.
            btnIndietro.SetBinding(Button.CommandProperty, "BackCommand");

            var immagine = new Image();
            immagine.SetBinding(Image.SourceProperty, "Immagine");

            var lblDescrizione = new Label();
            lblDescrizione.SetBinding(Label.TextProperty, "Descrizione");

            var lblPrezzo = new Label();
            lblPrezzo.SetBinding(Label.TextProperty, "Prezzo");

            var lblMinuti = new Label();
            lblMinuti.SetBinding(Label.TextProperty, "NMinuti");

            var lblMinutiDettaglio = new Label();
            lblMinutiDettaglio.SetBinding(Label.TextProperty, "NMinuti");

            var lblDescrizioneLunga = new Label();
            lblDescrizioneLunga.SetBinding(Label.TextProperty, "DescrizioneLunga");

            indicatorView = new IndicatorView
            {
                HorizontalOptions = LayoutOptions.Center
            };
            // Hidden together with stackFoto by the same flag, and it is also a child of that
            // stack.
            indicatorView.SetBinding(IsVisibleProperty, "IsVisibleListaFoto");

            var carouselFoto = new CarouselView
            {
                ItemTemplate = CreaTemplateFoto(),
                IndicatorView = indicatorView
            };
            // Each element of ListaFoto becomes one carousel page, with its image taken from the
            // element's PhotoImageSource.
            carouselFoto.SetBinding(ItemsView.ItemsSourceProperty, "ListaFoto");

            var stackFoto = new StackLayout
            {
                Children = { carouselFoto, indicatorView }
            };
            stackFoto.SetBinding(IsVisibleProperty, "IsVisibleListaFoto");

            return new ScrollView
            {
                Content = new StackLayout
                {
                    Children =
                    {
                        btnIndietro,
                        immagine,
                        lblDescrizione,
                        lblPrezzo,
                        lblMinuti,
                        lblMinutiDettaglio,
                        lblDescrizioneLunga,
                        stackFoto
                    }
                }
            };
        }

        private DataTemplate CreaTemplateFoto()
        {
            return new DataTemplate(() =>
            {
                var foto = new Image
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    Aspect = Aspect.AspectFit
                };
                foto.SetBinding(Image.SourceProperty, "PhotoImageSource");

                var bordo = new SfBorder
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    BorderThickness = new Thickness(0.5),
                    Content = foto
                };
                // The border colour is set only when the application resources hold
                // ColoreBordoFrame as a Color; otherwise the border keeps its default colour.
                if (Application.Current.Resources.TryGetValue("ColoreBordoFrame", out object coloreBordo) && coloreBordo is Color colore)
                {
                    bordo.BorderColor = colore;
                }
                return bordo;
            });
        }

        /// <summary>
        /// La foto della prestazione nel carosello; toccarla apre la galleria.
        /// </summary>
        private sealed class FotoDataTemplate
        {
            internal object[] parentValues;
            internal DettaglioPrestazione root;

            internal object LoadDataTemplate()
            {
                // CreateContent runs the template factory, so each call returns a new image and
                // border.
                var foto = (View)root.CreaTemplateFoto().CreateContent();
                var tocco = new TapGestureRecognizer();
                // The command comes from the nearest ancestor whose binding context is a
                // DettaglioPrestazioneViewModel, not from the photo item that is the local
                // context.
                tocco.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SelectItemCommand", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ViewModels.DettaglioPrestazioneViewModel))));
                // "." passes the tapped photo item itself as the command parameter.
                tocco.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                foto.GestureRecognizers.Add(tocco);
                return foto;
            }
        }
    }
}
