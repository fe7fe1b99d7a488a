using System;
using TeldeVex.ViewModels;
using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class GestionePrenotazioni : ContentPage
    {
        public GestionePrenotazioni()
        {
            InitializeComponent();
            // Enabled on creation.
            NuovaPrenotazioneDaGestionePrenotazioni.IsEnabled = true;
        }

        /// <summary>
        /// Disabling on tap blocks repeat taps from starting a second booking; the page enables it
        /// again when it shows up again.
        /// </summary>
        private void NuovaPrenotazioneDaGestionePrenotazioni_Tapped(object sender, EventArgs e)
        {
            NuovaPrenotazioneDaGestionePrenotazioni.IsEnabled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            NuovaPrenotazioneDaGestionePrenotazioni.IsEnabled = true;
        }
    }
}
