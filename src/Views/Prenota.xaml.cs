using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TeldeVex.Models;
using TeldeVex.Services;
using TeldeVex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
	public partial class Prenota : ContentPage
	{
        // The staff panel and the two shops' filter frames the page's code shows, hides and colours.
        private readonly Label LabelNomeStaff = new Label();
        private readonly StackLayout PannelloInformazioni = new StackLayout();
        private readonly Frame FrameStaff = new Frame();
        private readonly LinearGradientBrush FrameLaBarberia = new LinearGradientBrush { GradientStops = { new GradientStop(), new GradientStop() } };
        private readonly LinearGradientBrush FrameBellenia = new LinearGradientBrush { GradientStops = { new GradientStop(), new GradientStop() } };

        public bool SelezioneAttiva { get; set; }
        public bool MostraPacchetto { get; set; }
        public bool FiltroBarberia { get; set; }
        public List<Prestazione> PrestazioniLaBarberia { get; set; }
        public List<Prestazione> PrestazioniBellenia { get; set; }
        public List<Prestazione> PrestazioniStaff { get; set; }
        public Tuple<Prestazione, string, EsitoOperazione> ReturnedInstance { get; set; }
        public Command CambiaSelezioneLa { get; set; }
        public Command CambiaSelezioneSpa { get; set; }
        public string Pagina => nameof(Prenota);

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await CaricaPrestazioni();
        }

        /// <summary>Shows the staff panel only while a service is selected.</summary>
        private void CaricaLayout()
        {
            LabelNomeStaff.IsVisible = PannelloInformazioni.IsVisible = FrameStaff.IsVisible = SelezioneAttiva;
        }

        /// <summary>Stores on the backend the service of a layout saved on the device.</summary>
        private async Task AggiornaLayoutSuFB(Prestazione prestazione)
        {
            ReturnedInstance = await PrestazioniService.AggiornaPrestazioni(prestazione);
        }

        /// <summary>A tap on a booking kind of the horizontal chooser chooses it.</summary>
        private void ExpandButton_Clicked(object sender, EventArgs e)
        {
            (BindingContext as PrenotaViewModel)?.OrdinamentoCommand.Execute((sender as BindableObject)?.BindingContext as Ordinamento);
        }
	}
}
