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
        /// Disabling on tap blocks repeat taps from starting a second booking; nothing here
        /// re-enables it for this instance.
        /// </summary>
        private void NuovaPrenotazioneDaGestionePrenotazioni_Tapped(object sender, EventArgs e)
        {
            NuovaPrenotazioneDaGestionePrenotazioni.IsEnabled = false;
        }
    }
}
