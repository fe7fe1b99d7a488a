/*
 * Loads a list of Prestazione items from PrestazioniService and sorts the active ones into a "La
 * Barberia" list, a "Bellenia" list and a staff subset of the first. A layout saved in Preferences
 * can replace the fetched list, pre-select an item by date and is then pushed back through
 * AggiornaLayoutSuFB. The constructor wires templates and commands, and AggiornaPrestazione sends
 * one item for update and reloads through CaricaPrestazioni only when the update succeeds.
 * CambiaFiltro flips the FiltroBarberia flag and swaps the gradients of two frames. Both async
 * paths hold IsBusy true while they run and reset it in a finally block.
 */
using TeldeVex.Models;
using TeldeVex.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TeldeVex.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Prenota : ContentPage
    {
        public static string ButtonText = "Prenota";

        #region INIZIALIZZA
        public Prenota()
        {
            // inizializzazione
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, Helpers.Constants.BackButtonText);
            // The step list and the services list get their templates in code, after
            // InitializeComponent has created the named controls.
            BindableLayout.SetItemTemplate(ListaSteps, CreateStepTemplate());
            ListaPrestazioni.ItemTemplate = new DataTemplate(CreatePrestazioneCell);



            // comandi
            ComandoTornaLoginIndietro = new Command(async () => await Shell.Current.Navigation.PopModalAsync());
            // The command parameter must be a boxed bool, otherwise the cast throws.
            ComandoCambiaFiltro = new Command((nuovo) => CambiaFiltro((bool)nuovo));
            ComandoAggiornaPrestazione = new Command(async (p) => await AggiornaPrestazione((Prestazione)p));
            // ??= assigns only when no command is already set. The toggle flips SelezioneAttiva on
            // the item passed in and ignores any parameter that is not a Prestazione.
            CambiaSelezioneLa ??= new Command((b) => { if (b is Prestazione p) p.SelezioneAttiva = !p.SelezioneAttiva; });
            CambiaSelezioneSpa ??= new Command((b) => { if (b is Prestazione p) p.SelezioneAttiva = !p.SelezioneAttiva; });

            // inizializza
            CaricaLayout();
        }

        public async Task CaricaPrestazioni()
        {
            // variabili temporanee
            IList<Prestazione> prestazioni;
            string layout, dataAggiornamento;

            try
            {
                // inzia a caricare
                IsBusy = true;

                // recupera l'oggetto
                prestazioni = await PrestazioniService.GetPrestazioni();
                CaricaLayout();

                // Both keys default to an empty string, so a missing key skips the saved-layout
                // branch and the fetched list is used as it is.
                layout = Preferences.Get(Prestazione.LAYOUT, "");
                dataAggiornamento = Preferences.Get(Prestazione.LAYOUT_AGGIORNAMENTO, "");

                if (!string.IsNullOrWhiteSpace(layout))
                {
                    // When a saved layout exists, the fetched list is thrown away and the
                    // deserialized one is used instead.
                    prestazioni = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<Prestazione>>(layout);
                    if (!string.IsNullOrWhiteSpace(dataAggiornamento))
                    {
                        // DateTime.Parse reads the stored text with the current culture. Only the
                        // first item whose Data equals the parsed value exactly is marked, and the
                        // page-level SelezioneAttiva is raised with it.
                        DateTime data = DateTime.Parse(dataAggiornamento);
                        foreach (Prestazione prestazione in prestazioni)
                        {
                            if (prestazione.Data == data)
                            {
                                prestazione.SelezioneAttiva = true;
                                SelezioneAttiva = true;
                                break;
                            }
                        }
                    }
                    // The first item is sent before the two keys are removed, so the saved layout
                    // is applied only once. An empty list makes the index throw into the catch
                    // below, and the keys then stay stored.
                    await AggiornaLayoutSuFB(prestazioni[0]);
                    Preferences.Remove(Prestazione.LAYOUT);
                    Preferences.Remove(Prestazione.LAYOUT_AGGIORNAMENTO);
                }

                // aggiorna le prestazioni
                PrestazioniLaBarberia = new List<Prestazione>(from p in prestazioni where p.Attivo && (!p.Pacchetto || MostraPacchetto) && p.Tipo == "La Barberia" select p);
                PrestazioniBellenia = new List<Prestazione>(from p in prestazioni where p.Attivo && (!p.Pacchetto || MostraPacchetto) && p.Tipo == "Bellenia" select p);
                // Staff entries are drawn only from the "La Barberia" list.
                PrestazioniStaff = new List<Prestazione>(from p in PrestazioniLaBarberia where p.Staff select p);


                // aggiorna le selezioni
                if (!SelezioneAttiva)
                {
                    // With nothing selected, the staff label, the information panel and the staff
                    // frame are hidden.
                    LabelNomeStaff.IsVisible = false;
                    PannelloInformazioni.IsVisible = false;
                    FrameStaff.IsVisible = false;
                }

                OnPropertyChanged();
            }
            catch (Exception e)
            {
                // The alert runs fire-and-forget, so logging is not held up waiting for the user.
                TaskHelper.FireAndForget(() => _ = Application.Current.MainPage.DisplayAlert(Texts.Errore, Messaggi.ErroreGenerico, Texts.Annulla));
                Logger.NotificaErrore("CaricaPrestazioni", "Errore nel recuperare i dati.", Pagina, e, TipiErrore.Interno);
            }
            finally
            {
                // finisce di caricare
                IsBusy = false;
            }

        }

        #endregion


        #region COMANDI

        /// <summary>
        /// comando per chiudere la pgina 
        /// </summary>
        public Command ComandoTornaLoginIndietro { get; set; }

        /// <summary>
        /// comando per cambiare il filtro di ricerca (cambiando tra "la barberia" e "bellenia barber shop")
        /// </summary>
        public Command ComandoCambiaFiltro { get; set; }

        /// <summary>
        /// comando per selezionare un unica specialità
        /// </summary>
        public Command ComandoFaiUnaSelezione { get; set; }

        /// <summary>
        /// comando per aggiornare una prestazione
        /// </summary>
        public Command ComandoAggiornaPrestazione { get; set; }

        #endregion


        #region METODI

        private void CambiaFiltro(bool nuovo)
        {
            // Passing the current value does nothing, so the colours are rewritten only on a real
            // change.
            if (FiltroBarberia == nuovo)
                return;

            FiltroBarberia = nuovo;
            if (nuovo)
            {
                // The chosen frame gets the lighter gradient (#3B3B3B to #161616) and the other
                // gets the darker one. Each frame needs at least two gradient stops.
                FrameLaBarberia.GradientStops[0].Color = Color.FromHex("#3B3B3B");
                FrameLaBarberia.GradientStops[1].Color = Color.FromHex("#161616");
                FrameBellenia.GradientStops[0].Color = Color.FromHex("#161616");
                FrameBellenia.GradientStops[1].Color = Color.FromHex("#000000");
            }
            else
            {
                FrameBellenia.GradientStops[0].Color = Color.FromHex("#3B3B3B");
                FrameBellenia.GradientStops[1].Color = Color.FromHex("#161616");
                FrameLaBarberia.GradientStops[0].Color = Color.FromHex("#161616");
                FrameLaBarberia.GradientStops[1].Color = Color.FromHex("#000000");
            }
        }

        private async Task AggiornaPrestazione(Prestazione p)
        {
            try
            {
                // inzia a caricare
                IsBusy = true;

                ReturnedInstance = await PrestazioniService.AggiornaPrestazioni(p);

                // Success needs a non-null Item1 and Item3.Ok equal to true. In any other case
                // Item3.Error is shown, or the generic message if it is missing, and the list is
                // not reloaded.
                if (ReturnedInstance?.Item1 == null || ReturnedInstance.Item3?.Ok != true)
                {
                    await DisplayAlert("Messaggio", ReturnedInstance?.Item3?.Error ?? Messaggi.ErroreGenerico, Texts.Annulla);
                    return;
                }

                // CaricaPrestazioni sets IsBusy again and clears it in its own finally block,
                // before this method's finally runs.
                await CaricaPrestazioni();
            }
            catch (Exception e)
            {
                TaskHelper.FireAndForget(() => _ = Application.Current.MainPage.DisplayAlert(Texts.Errore, Messaggi.ErroreGenerico, Texts.Annulla));
                Logger.NotificaErrore("CaricaPrestazioni", "Errore nel recuperare i dati.", Pagina, e, TipiErrore.Interno);
            }
            finally
            {
                // finisce di caricare
                IsBusy = false;
            }
        }

        #endregion

    }
}
