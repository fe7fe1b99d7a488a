/*
 * Shows a running subtotal for a document's rows in a label. The subtotal is recomputed from the
 * view model's displayed list whenever that list changes, and adjusted step by step when a row's
 * quantity goes up or down or a row is deleted. Each button handler changes the row, the shared
 * total field and the label, then sends an Abbonamenti update built from the row's header id and
 * row id.
 */
using TeldeVex.Controllers;
using System;
using System.Linq;
using TeldeVex.Models;
using TeldeVex.Resources;
using TeldeVex.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DettaglioDocumento : ContentPage
    {
        /// <summary>
        /// Shared by every handler; the label always shows this value with two decimals.
        /// </summary>
        decimal totale = 0;

        /// <summary>
        /// Null when the binding context is another type, in which case OnBindingContextChanged
        /// attaches nothing.
        /// </summary>
        DettaglioDocumentoViewModel vm => BindingContext as DettaglioDocumentoViewModel;

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (vm == null)
            {
                return;
            }
            // The running total starts from the rows that the view model reads.
            vm.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(DettaglioDocumentoViewModel.ListaDaVisualizzare))
                {
                    // A full recount replaces the running value: rows of 3.00 and 4.50 give 7.50.
                    totale = vm.ListaDaVisualizzare.Sum(r => r.Importo);
                    lblSubtotal.Text = totale.ToString("0.00");
                }
            };
        }

        private async void MenoClicked(object sender, EventArgs e)
        {
            var data = ((Button)sender).BindingContext as RigaDocumento;

            // A quantity of 1 is not lowered here; the user is warned and nothing changes.
            if (data.Quantita == 1)
            {
                await DisplayAlert(AppResources.Attenzione, AppResources.RimuoviSingoloProdotto, AppResources.Ok);
                return;
            }

            // Subtotal, quantity and amount move by one unit price together: quantity 3 at 2.00
            // (amount 6.00) becomes 2 (amount 4.00), and the subtotal drops by 2.00.
            totale -= data.Prezzo;
            data.Quantita--;
            data.Importo -= data.Prezzo;
            lblSubtotal.Text = totale.ToString("0.00");

            //Argomenti Evento
                Abbonamenti a = 
                    new Abbonamenti(
                        Tabella.Documenti, data.TestataId, 
                        data.IdRiga.GetValueOrDefault());
            // Sent after the local change, using row id 0 when IdRiga has no value.
            await AbbonamentiController.Aggiorna(a);
        }
        private async void PiuClicked(object sender, EventArgs e)
        {
            var data = ((Button)sender).BindingContext as RigaDocumento;

            // At MaxTelefono the click does nothing; below it, each click adds one unit price.
            if (data.Quantita == data.MaxTelefono)
                return;

            totale += data.Prezzo;
            data.Quantita++;
            data.Importo += data.Prezzo;
            lblSubtotal.Text = totale.ToString("0.00");

            //Argomenti Evento
            Abbonamenti a =
                new Abbonamenti(
                    Tabella.Documenti, data.TestataId,
                    data.IdRiga.GetValueOrDefault());
            await AbbonamentiController.Aggiorna(a);

        }

        async void Elimina(object sender, EventArgs e)
        {
            var data = ((BindableObject)sender).BindingContext as RigaDocumento;

            // The row's whole amount leaves the subtotal before the row is removed from Righe.
            totale -= data.Importo;
            lblSubtotal.Text = totale.ToString("0.00");
            vm.Righe.Remove(data);

            //Argomenti Evento
            Abbonamenti a =
                new Abbonamenti(
                    Tabella.Documenti, data.TestataId,
                    data.IdRiga.GetValueOrDefault());
            await AbbonamentiController.Aggiorna(a);

        }
    }
}
