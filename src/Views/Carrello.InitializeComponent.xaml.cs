using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using Prism.Navigation.Xaml;
using TeldeVex.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    public partial class Carrello : ContentPage
    {
        /// <summary>
        /// La pagina nella sua forma più semplice: intestazione con il ritorno, le righe del carrello
        /// costruite da TemplateRigaCarrello, il totale e il passaggio al destinatario della merce.
        /// </summary>
        private void InitializeComponent()
        {
            object Risorsa(string chiave) => Application.Current.Resources[chiave];
            BackgroundColor = (Color)Risorsa("Nero");

            var indietro = new Grid { HorizontalOptions = LayoutOptions.EndAndExpand };
            var tocco = new ViewTappedButtonBehavior();
            tocco.SetValue(ViewTappedButtonBehavior.AnimationTypeProperty, AnimationType.Scale);
            tocco.SetValue(ViewTappedButtonBehavior.CommandProperty, new GoBackExtension().ProvideValue(null));
            indietro.Behaviors.Add(tocco);
            indietro.Children.Add(new SvgCachedImage
            {
                Style = (Style)Risorsa("Back"),
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://TeldeVex.Resources.back.svg")
            });
            var titolo = new Label { Style = (Style)Risorsa("Titolo"), Text = "Carrello" };
            Grid.SetColumn(titolo, 1);
            var intestazione = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = 50 }, new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = 50 } },
                Children = { indietro, titolo }
            };

            var righe = new CollectionView { Margin = new Thickness(20, 20, 20, 0), SelectionMode = SelectionMode.None };
            Grid.SetRow(righe, 1);
            righe.ItemTemplate = new DataTemplate(new TemplateRigaCarrello { parentValues = new object[] { righe, this } }.LoadDataTemplate);
            righe.SetBinding(ItemsView.ItemsSourceProperty, "ListaRighe");

            var totale = new Label { Margin = new Thickness(20, 10), HorizontalOptions = LayoutOptions.End, FontFamily = (OnPlatform<string>)Risorsa("HelveticaNeue"), TextColor = (Color)Risorsa("Giallo") };
            Grid.SetRow(totale, 2);
            totale.SetBinding(Label.TextProperty, "Totale", stringFormat: "Totale: {0:0.00} €");

            var destinatario = new Button { Text = "Destinatario", Margin = new Thickness(20, 0, 20, 20), TextColor = (Color)Risorsa("Giallo"), BackgroundColor = Color.Transparent };
            Grid.SetRow(destinatario, 3);
            destinatario.Command = new NavigateToExtension { Name = "ProfiloDestinatario?IsVisibleConferma=true" }.ProvideValue(null);

            var attesa = new ActivityIndicator { Color = (Color)Risorsa("Giallo") };
            Grid.SetRowSpan(attesa, 4);
            attesa.SetBinding(ActivityIndicator.IsRunningProperty, "IsWaiting");

            Content = new Grid
            {
                BackgroundColor = (Color)Risorsa("ColoreBgPagina"),
                RowDefinitions = { new RowDefinition { Height = 100 }, new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = GridLength.Auto }, new RowDefinition { Height = GridLength.Auto } },
                Children = { intestazione, righe, totale, destinatario, attesa }
            };
        }
    }
}
