/*
 * Builds a booking grid with time rows against one column per station for each of three days
 * starting today, then lets the user pick a free slot and moves on to the confirmation page.
 * CreaGriglia lays out two header rows, derives the row times from the earliest opening and latest
 * closing over the shown days and the configured slot length, and calls PopolaGiorno once per day
 * with that day's first column. PopolaGiorno paints bookings and unavailable cells red and free,
 * not yet passed slots as green buttons wired to SceltaEffettuata. The fields elencoOre and
 * elencoGiorni map a grid row, minus the two header rows, and a grid column back to a time and a
 * date. Server reads go through a Polly retry wrapper, and the availability and opening-hour reads
 * also go through a MonkeyCache barrel kept for one day; an optional countdown rebuilds the whole
 * grid when it reaches zero.
 */
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.ViewModels;
using Microsoft.AppCenter.Analytics;
using MonkeyCache.FileStore;
using Newtonsoft.Json;
using Polly;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TeldeVex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrenotaQuando2 : ContentPage
    {
        /// <summary>
        /// Number of days shown, starting today; the column count is this times the number of
        /// stations.
        /// </summary>
        int nGiorniVisibili = 3;
        /// <summary>
        /// Stations shown as columns, one column per station within each day's block.
        /// </summary>
        private ObservableCollection<Postazione> elencoPostazioni = new ObservableCollection<Postazione>();
        /// <summary>
        /// Fixed height, in device units, of every time row; the two header rows size themselves.
        /// </summary>
        int altezzaRiga = 40;
        /// <summary>
        /// Start time of each time row, in order; grid row r holds elencoOre[r - 2] because rows 0
        /// and 1 are headers.
        /// </summary>
        private ObservableCollection<TimeSpan> elencoOre = new ObservableCollection<TimeSpan>();
        /// <summary>
        /// One date per grid column, filled alongside the header labels, so a column index picks
        /// its day directly; with two stations it holds today, today, tomorrow, tomorrow, and so
        /// on.
        /// </summary>
        private ObservableCollection<DateTime> elencoGiorni = new ObservableCollection<DateTime>();
        /// <summary>
        /// Half of the configured slot length in minutes; each grid row covers this many minutes,
        /// and a booking spans NMinuti divided by it rows.
        /// </summary>
        int nminutimezzafascia;

        public PrenotaQuando2()
        {
            InitializeComponent();
            // The constructor does not wait for the build; the grid fills in as the server reads
            // finish.
            OperazioniIniziali();
        }

        private async Task OperazioniIniziali()
        {
            // Only stations whose NonVisualizzareInAgenda is false get columns; this list must be
            // set before CreaGriglia, which sizes the grid from it.
            elencoPostazioni = new ObservableCollection<Postazione>(App.ElencoPostazioni.Where(item => item.NonVisualizzareInAgenda == false));
            CreaGriglia();
        }

        async Task CreaGriglia()
        {
            // The Animation view is shown during the rebuild and hidden at the end; children, rows
            // and columns are cleared first because the countdown calls this again on an already
            // filled grid.
            Animation.IsEnabled = Animation.IsVisible = true;
            Griglia.Children.Clear();
            Griglia.RowSpacing = 0;
            Griglia.ColumnSpacing = 0;
            Griglia.ColumnDefinitions.Clear();
            Griglia.RowDefinitions.Clear();
            // nRiga stays 0 for the header pass, so station names go in row 0 and day labels in
            // row 1.
            int nRiga = 0;
            int nColonna = 0;
            DateTime giorno = DateTime.Today;
            string descrizione = "";
            elencoGiorni.Clear();

            //
            //Definizione Colonne E Titoli
            //

            Griglia.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // Two auto-height header rows: station names, then day labels.
            Griglia.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
            // Columns are created day by day: for 3 days and 2 stations, columns 0-1 are today,
            // 2-3 tomorrow and 4-5 the day after, each with an equal star width.
            for (int nGiorno = 0; nGiorno < nGiorniVisibili; nGiorno++)
            {
                foreach (Postazione itemPostazione in elencoPostazioni)
                {
                    Griglia.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });

                    var lblPostazione = new Label
                    {
                        Text = itemPostazione.Descrizione,
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = Color.White,
                        VerticalOptions = LayoutOptions.Center,
                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                        ,
                        BackgroundColor = Color.Transparent,
                        InputTransparent = true,
                    };
                    Grid.SetRow(lblPostazione, nRiga);
                    Grid.SetColumn(lblPostazione, nColonna);
                    Griglia.Children.Add(lblPostazione);

                    var lblGiorno = new Label();
                    // Today and tomorrow get a word, later days dd/MM; every station column of a
                    // day repeats the same label.
                    if (giorno == DateTime.Today)
                    {
                        descrizione = "Oggi";
                    }
                    else if (giorno == DateTime.Today.AddDays(1))
                    {
                        descrizione = "Domani";
                    }
                    else
                    {
                        descrizione = giorno.ToString("dd/MM");
                    }
                    // Added once per column, not once per day, which keeps elencoGiorni indexed by
                    // column.
                    elencoGiorni.Add(giorno);
                    lblGiorno.Text = descrizione;
                    lblGiorno.HorizontalOptions = LayoutOptions.Center;
                    lblGiorno.TextColor = Color.White;
                    lblGiorno.VerticalOptions = LayoutOptions.Center;
                    lblGiorno.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    ;
                    lblGiorno.BackgroundColor = Color.Transparent;
                    lblGiorno.InputTransparent = true;
                    Grid.SetRow(lblGiorno, nRiga + 1);
                    Grid.SetColumn(lblGiorno, nColonna);
                    Griglia.Children.Add(lblGiorno);


                    nColonna++;
                }
                giorno = giorno.AddDays(1);
            }

            //
            //Definizione Righe
            //

            await LeggiInformazioniMancanti.LeggiNMinutiFasciaOraria();
            // Slot length in minutes, read after the helper call; 30 when the preference is
            // missing.
            int nminuti = Preferences.Get("NMinutiFasciaOraria", 30);
            TimeSpan fasciaoraria = new TimeSpan(0, nminuti, 0);
            TimeSpan dim_mezza_fasciaoraria = new TimeSpan(0, (int)fasciaoraria.TotalMinutes / 2, 0);
            // Integer halving: a 30-minute slot gives 15, a 25-minute slot gives 12.
            nminutimezzafascia = (int)fasciaoraria.TotalMinutes / 2;

            // Expected as four numbers: opening hour, opening minute, closing hour, closing
            // minute; a shorter array leaves the missing parts at 0.
            string[] orariMinMax = await ChiediMinMaxGiorniVisibili();

            int index = 0;
            int valore, orainizio, minutoinizio, orafine, minutofine;
            valore = orainizio = minutoinizio = orafine = minutofine = 0;

            // Each part is read only if present, and a failed parse yields 0, so an empty answer
            // leaves both times at 00:00.
            if (orariMinMax.Length > index) { int.TryParse(orariMinMax[index], out valore); orainizio = valore; index++; }
            if (orariMinMax.Length > index) { int.TryParse(orariMinMax[index], out valore); minutoinizio = valore; index++; }
            if (orariMinMax.Length > index) { int.TryParse(orariMinMax[index], out valore); orafine = valore; index++; }
            if (orariMinMax.Length > index) { int.TryParse(orariMinMax[index], out valore); minutofine = valore; index++; }

            TimeSpan oraInizio = new TimeSpan(orainizio, minutoinizio, 0);
            TimeSpan oraFine = new TimeSpan(orafine, minutofine, 0);

            elencoOre.Clear();

            // One row per half slot, from opening up to but excluding closing: opening 9:00,
            // closing 10:00 and a 15-minute half give rows 9:00, 9:15, 9:30 and 9:45. As a
            // do-while, it adds at least one row even when start and end are equal.
            do
            {
                elencoOre.Add(oraInizio);
                Griglia.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(altezzaRiga, GridUnitType.Absolute) });
                oraInizio = oraInizio.Add(new TimeSpan(0, nminutimezzafascia, 0));

            } while (oraInizio < oraFine);

            //
            //Popolo Giorni Con Prenotazioni
            //

            nColonna = 0;
            // Days are filled only after all rows exist, each with the first column of its block.
            giorno = DateTime.Today;
            for (int addDays = 0; addDays < nGiorniVisibili; addDays++)
            {
                await PopolaGiorno(giorno, nColonna);
                giorno = giorno.AddDays(1);
                // The next day's block starts after this day's stations: with 2 stations the day
                // offsets are 0, 2 and 4.
                nColonna = nColonna + elencoPostazioni.Count;
            }

            //
            //EVENTUALE TIMER
            //

            PrenotaQuando2ViewModel vm = this.BindingContext as PrenotaQuando2ViewModel;
            // A non-zero value turns on a countdown of that many seconds. A fresh Stopwatch is
            // created on every rebuild, so StartTimer, which acts only on a stopped watch, starts
            // it again.
            vm._timerValue = await LeggiInformazioniMancanti.LeggiBarbiereTimerPrenotazione();

            if (vm._timerValue != 0)
            {
                vm.TimerIsActive = true;
                vm.Stopwatch = new Stopwatch();
                vm._nSeconds = vm._timerValue;
                vm.Time = vm._nSeconds;
                // Starting timer colors; StartTimer switches to red once fewer than six seconds
                // remain.
                vm.TimerTextColor = Color.Transparent;
                vm.ColoreTestoTimer = Color.Black;
                vm.IsVisibleClockBlack = true;
            }
            else
            {
                vm.TimerIsActive = false;
            }

            if (vm.TimerIsActive) { StartTimer(); }
            Animation.IsEnabled = Animation.IsVisible = false;
        }

        /// <summary>
        /// Paints one day's cells. The availability list is fetched once for the day and the
        /// bookings once per station; for each station column, booked rows are marked first, then
        /// every remaining row becomes a red box or a green button.
        /// </summary>
        private async Task PopolaGiorno(DateTime giorno, int nColonna)
        {
            DateTimeOffset DataOraCella;
            ObservableCollection<DisponibilitaGiorno> elencoDisponibilita = new ObservableCollection<DisponibilitaGiorno>();
            ObservableCollection<PrenotazioneInChiaro> listaPrenotazioniDaVisualizzare = new ObservableCollection<PrenotazioneInChiaro>();
            ObservableCollection<Cella> elencoCelleOccupateDaPrenotazione = new ObservableCollection<Cella>();
            int nRiga = 0;

            elencoDisponibilita.Clear();
            elencoDisponibilita = await ChiediElencoDisponibilita(giorno);

            foreach (Postazione itemPostazione in elencoPostazioni)
            {
                // Cleared per station because each station is its own column and cells are matched
                // by row and column.
                elencoCelleOccupateDaPrenotazione.Clear();

                listaPrenotazioniDaVisualizzare.Clear();
                // Bookings for this day and station; after a failed read an empty list comes back
                // and the column shows only availability.
                listaPrenotazioniDaVisualizzare = await LeggiPrenotazioni1(giorno, itemPostazione.ID);

                foreach (PrenotazioneInChiaro itemPrenotazione in listaPrenotazioniDaVisualizzare)
                {
                    // Rows a booking covers, by integer division: 45 minutes with a 15-minute half
                    // gives 3 rows, 20 minutes gives 1.
                    itemPrenotazione.NRigheGriglia = itemPrenotazione.NMinuti / nminutimezzafascia;
                }

                foreach (PrenotazioneInChiaro itemPrenotazione in listaPrenotazioniDaVisualizzare)
                {
                    //IN QUESTO CASO VISUALIZZO MINUTI ESATTI DELLA PRENOTAZIONE
                    nRiga = elencoOre.IndexOf(itemPrenotazione.DataOra.TimeOfDay);
                    // A booking whose start is not exactly a row time is not drawn; otherwise the
                    // index is shifted by 2 for the header rows, and the booking fills that many
                    // consecutive rows.
                    if (nRiga > -1)
                    {
                        nRiga = nRiga + 2;
                        for (int nBox = 0; nBox < itemPrenotazione.NRigheGriglia; nBox++)
                        {
                            BoxView bv = new BoxView();
                            bv.HorizontalOptions = LayoutOptions.FillAndExpand;
                            bv.VerticalOptions = LayoutOptions.FillAndExpand;
                            bv.BackgroundColor = Color.Red;
                            bv.CornerRadius = 0;
                            bv.Margin = new Thickness(5, 5, 5, 5);

                            Grid.SetRow(bv, nRiga + nBox);
                            Grid.SetColumn(bv, nColonna);
                            Griglia.Children.Add(bv);

                            // Occupied cells are remembered so the availability pass below skips
                            // them rather than placing a button over a booking.
                            elencoCelleOccupateDaPrenotazione.Add(new Cella { nRiga = nRiga + nBox, nColonna = nColonna });

                        }
                    }
                }

                //
                //INDIVIDUAZIONE FASCE CON SCELTA DISPONIBILE
                //

                bool mostrarisposta = false;
                // Every row of this column not covered by a booking gets exactly one red box or
                // one green button.
                for (int nFascia = 0; nFascia < elencoOre.Count; nFascia++)
                {
                    //C'E' GIA' UNA PRENOTAZIONE SE L'ELENCO CON LE CELLE NON 0
                    nRiga = nFascia + 2;
                    if (elencoCelleOccupateDaPrenotazione.FirstOrDefault(x => x.nRiga == nRiga && x.nColonna == nColonna) == null)
                    {

                        // The cell time is built with a zero offset and compared by equality
                        // against the availability entries, so only exact matches count.
                        DataOraCella = new DateTimeOffset(
                        giorno.Year,
                        giorno.Month,
                        giorno.Day,
                        elencoOre[nFascia].Hours,
                        elencoOre[nFascia].Minutes,
                        0,
                        new TimeSpan(0));

                        // Availability entries are per full slot, while rows are half slots. Odd
                        // rows are second halves, so their lookup time moves back by half: with
                        // 15-minute halves, the 9:15 row looks for the 9:00 entry. This relies on
                        // row 0 being a slot start.
                        if (nFascia % 2 == 1)
                        {
                            DataOraCella = DataOraCella.AddMinutes(-nminutimezzafascia);
                        }

                        // The entry must belong to this station and start exactly at the slot
                        // time.
                        var itemDisponibilita = elencoDisponibilita.FirstOrDefault(x => x.ID_Postazione == itemPostazione.ID && x.DataOra == DataOraCella);
                        if (itemDisponibilita == null)
                        {
                            //NON RISULTANO NEPPURE RIGHE COSI' L'OPERATORE HA DEFINITO CHE L'ORARIO NON E' DISPONIBILE - PER ORA SEMPLICEMENTE SEGNALO LA MANCANZA DELLA RIGA
                            BoxView bv = new BoxView();
                            bv.HorizontalOptions = LayoutOptions.FillAndExpand;
                            bv.VerticalOptions = LayoutOptions.FillAndExpand;
                            bv.BackgroundColor = Color.Red;
                            bv.CornerRadius = 0;
                            bv.Margin = new Thickness(5, 5, 5, 5);

                            Grid.SetRow(bv, nRiga);
                            Grid.SetColumn(bv, nColonna);
                            Griglia.Children.Add(bv);
                        }
                        else
                        {
                            mostrarisposta = false;
                            // Today's rows become buttons only if their start is after the current
                            // local time; rows on later days always do.
                            if (giorno == DateTime.Today)
                            {
                                DateTime datafasciadaoggi = new DateTime(giorno.Year, giorno.Month, giorno.Day, elencoOre[nFascia].Hours, elencoOre[nFascia].Minutes, 0);
                                if (datafasciadaoggi > DateTime.Now)
                                {
                                    mostrarisposta = true;
                                }
                                else
                                {
                                    mostrarisposta = false;
                                }
                            }
                            else
                            {
                                mostrarisposta = true;
                            }

                            if (mostrarisposta)
                            {
                                //DISPONIBILE
                                //Solo il campo disponibilita
                                var btn = new Button();
                                btn.HorizontalOptions = LayoutOptions.FillAndExpand;
                                btn.VerticalOptions = LayoutOptions.FillAndExpand;
                                btn.BackgroundColor = Color.Green;
                                btn.CornerRadius = 3;
                                btn.Margin = new Thickness(5, 5, 5, 5);
                                btn.Opacity = 0.7;

                                // Even rows carry the entry ID and its start time; odd rows carry
                                // the negated ID and start plus half a slot, so SceltaEffettuata
                                // can read the half from the sign. Entry 42 at 9:00 gives
                                // "42"/"09:00" on the even row and "-42"/"09:15" on the odd row.
                                if (nFascia % 2 == 0)
                                {
                                    btn.StyleId = itemDisponibilita.ID.ToString();
                                    btn.Text = itemDisponibilita.DataOra.ToString("HH:mm");
                                }
                                else
                                {
                                    btn.StyleId = (itemDisponibilita.ID * -1).ToString();
                                    btn.Text = itemDisponibilita.DataOra.AddMinutes(nminutimezzafascia).ToString("HH:mm");
                                }
                                btn.TextColor = Color.White;

                                Grid.SetRow(btn, nRiga);
                                Grid.SetColumn(btn, nColonna);
                                Griglia.Children.Add(btn);
                                btn.Clicked += SceltaEffettuata;
                            }
                            else
                            {
                                //DISPONIBILITA PRECEDENTE ALLA DATA ODIERNA
                                BoxView bv = new BoxView();
                                bv.HorizontalOptions = LayoutOptions.FillAndExpand;
                                bv.VerticalOptions = LayoutOptions.FillAndExpand;
                                bv.BackgroundColor = Color.Red;
                                bv.CornerRadius = 0;
                                bv.Margin = new Thickness(5, 5, 5, 5);

                                Grid.SetRow(bv, nRiga);
                                Grid.SetColumn(bv, nColonna);
                                Griglia.Children.Add(bv);
                            }
                        }
                    }
                }
                // Next station column within the same day's block.
                nColonna++;
            }
        }

        /// <summary>
        /// Turns a tapped green button back into a date, a row time and an availability ID, and
        /// hands them to the confirmation page. Stopping the stopwatch also ends the countdown tick
        /// loop, which quits once the watch is no longer running.
        /// </summary>
        private async void SceltaEffettuata(object sender, EventArgs e)
        {
            PrenotaQuando2ViewModel vm = this.BindingContext as PrenotaQuando2ViewModel;
            if (vm.TimerIsActive) { vm.Stopwatch.Stop(); };
            Button sndr = (Button)sender;
            // The column indexes elencoGiorni directly; the row minus the two header rows indexes
            // elencoOre.
            int nColonna = Grid.GetColumn(sndr);
            int nRigaCellClick = Grid.GetRow(sndr);
            int nID_Button;
            // A negative StyleId marks an odd row; the sign is dropped and mezzafascia records it.
            int.TryParse(sndr.StyleId, out nID_Button);
            bool mezzafascia = false;
            if (nID_Button < 0) { nID_Button = nID_Button * -1; mezzafascia = true; }

            FasciaConNPostazioni fasciaScelta = new FasciaConNPostazioni();
            fasciaScelta.Descrizione = sndr.Text;
            fasciaScelta.InizioMezzaFascia = mezzafascia;
            // Inizio is the tapped row's own time, e.g. 9:15 for a second half, while
            // ID_Disponibilita holds the ID of the full-slot entry it belongs to.
            fasciaScelta.Inizio = elencoOre[nRigaCellClick - 2];
            fasciaScelta.ID_Disponibilita = new List<int>();
            fasciaScelta.ID_Disponibilita.Add(nID_Button);


            //Aggiungo Info
            vm.ListaStepsDaVisualizzare[App.NStepPrenotazione].Descrizione = elencoGiorni[nColonna].ToString("dd/MM"); vm.ListaStepsDaVisualizzare[App.NStepPrenotazione].Opacity = 0.5f; App.NStepPrenotazione++;
            // The step counter was advanced on the previous line, so this writes the chosen time
            // into the following step; after both lines App.NStepPrenotazione has moved on by two.
            vm.ListaStepsDaVisualizzare[App.NStepPrenotazione].Descrizione = sndr.Text; vm.ListaStepsDaVisualizzare[App.NStepPrenotazione].Colore = (Color)Application.Current.Resources["PrimaryColor"]; vm.ListaStepsDaVisualizzare[App.NStepPrenotazione].Opacity = 0.5f; App.NStepPrenotazione++;

            // Values go by key to the confirmation page through Prism navigation; the client ID,
            // name and services come from the view model.
            var parameters = new NavigationParameters();
            parameters.Add("Prestazioni", vm.ElencoPrestazioni);
            parameters.Add("Data", elencoGiorni[nColonna]);
            parameters.Add("ID_ClienteCheStaPrenotando", vm._ID_ClienteCheStaPrenotando);
            parameters.Add("Fascia", fasciaScelta);
            parameters.Add("Nome_ClienteCheStaPrenotando", vm._Nome_ClienteCheStaPrenotando);
            parameters.Add("step", vm.ListaStepsDaVisualizzare);
            vm.Show("un attimo...");
            //Devo aspettare finchè non finisco qui sennò mi scassa tutto quando cambio fascia
            await Task.Delay(200);
            vm._navigationService.NavigateAsync("PrenotaConferma", parameters);

        }

        /// <summary>
        /// Returns a day's availability entries, preferring the cache. When offline, a stored entry
        /// is returned even if expired; when online, only an unexpired one is. Otherwise the server
        /// is called with up to five retries and the result is cached for one day; if every attempt
        /// fails, an alert is shown and an empty list is returned.
        /// </summary>
        private async Task<ObservableCollection<DisponibilitaGiorno>> ChiediElencoDisponibilita(DateTime giorno)
        {
            Analytics.TrackEvent("AgendaG | ChiediElencoDisponibilita");

            // Cache key per barber and day, using the device's short date format.
            string chiave = "ChiediElencoDisponibilita" + "|" + App.ID_Barbiere.ToString() + "|" + giorno.ToShortDateString();
            ObservableCollection<DisponibilitaGiorno> itemsFin = new ObservableCollection<DisponibilitaGiorno>();

            //MONKEY---------------------------
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                if (Barrel.Current.Exists(chiave))
                    return Barrel.Current.Get<ObservableCollection<DisponibilitaGiorno>>(key: chiave);

            if (!Barrel.Current.IsExpired(key: chiave))
                if (Barrel.Current.Exists(chiave))
                    return Barrel.Current.Get<ObservableCollection<DisponibilitaGiorno>>(key: chiave);
            // Retries only on the three network exception types, waiting 2, 4, 8, 16 and 32
            // seconds (2 to the attempt number) between tries; ExecuteAndCaptureAsync reports a
            // final failure as an outcome instead of throwing.
            var esito = await Policy.Handle<System.Net.WebException>()
                .Or<HttpRequestException>()
                .Or<TimeoutException>()
                .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                .ExecuteAndCaptureAsync(async () =>
                {
                    return await ChiediElencoDisponibilita2(giorno);
                });
            if (esito.Outcome == OutcomeType.Failure)
            {
                await App.Current.MainPage.DisplayAlert("Lettura Dati Dispoonibilità", "Ci sono stati dei problemi con il collegamento, riprova per favore", "OK");
                // Failures are not cached, so the next call tries the server again.
                return itemsFin;
            }
            itemsFin = esito.Result;
            Barrel.Current.Add(chiave, itemsFin, TimeSpan.FromDays(1));
            //MONKEY---------------------------

            return itemsFin;
        }

        /// <summary>
        /// Posts a one-day range to ListaDisponibilitaGiorno and parses the JSON reply into
        /// availability entries.
        /// </summary>
        private async Task<ObservableCollection<DisponibilitaGiorno>> ChiediElencoDisponibilita2(DateTime giorno)
        {
            Analytics.TrackEvent("AgendaG | ChiediElencoDisponibilita2");

            string risultato = "";
            Exception exception = null;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string urlLetturaDati = App.IndirizzoFunctions + "/api/ListaDisponibilitaGiorno";

                    // The function key header is looked up per URL by the helper.
                    client.DefaultRequestHeaders.Add("x-functions-key", await LeggiInformazioniMancanti.RecuperaKey(urlLetturaDati));

                    var mapInfo = new Dictionary<string, String>();
                    mapInfo.Add("id", App.ID_Barbiere.ToString());
                    // Start and end date parts are the same day, so the range covers that single
                    // day.
                    mapInfo.Add("iniziogiorno", giorno.Day.ToString());
                    mapInfo.Add("iniziomese", giorno.Month.ToString());
                    mapInfo.Add("inizioanno", giorno.Year.ToString());
                    mapInfo.Add("finegiorno", giorno.Day.ToString());
                    mapInfo.Add("finemese", giorno.Month.ToString());
                    mapInfo.Add("fineanno", giorno.Year.ToString());

                    var content = new StringContent(JsonConvert.SerializeObject(mapInfo), Encoding.UTF8, "application/json");
                    HttpResponseMessage messageH = await client.PostAsync(String.Format(urlLetturaDati), content);

                    risultato = await messageH.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex) when (!(ex is System.Net.WebException || ex is HttpRequestException || ex is TimeoutException))
            {
                // The filter lets the three network exception types escape to the Polly retry in
                // the caller; any other exception lands here and ends in an alert and an empty
                // list.
                exception = ex;
            }

            if (exception != null)
            {
                Analytics.TrackEvent("AgendaG | ChiediElencoDisponibilita2 | KO");
                await App.Current.MainPage.DisplayAlert("Lettura Dati Dispoonibilità", "Ci sono stati dei problemi con il collegamento, riprova per favore", "OK");
                return new ObservableCollection<DisponibilitaGiorno>();
            }
            else
            {
                // The server's plain error text is matched literally and turned into an empty
                // list; any other body is parsed as JSON.
                if (risultato == "Ci sono stati dei problemi")
                {
                    return new ObservableCollection<DisponibilitaGiorno>();
                }
                else
                {
                    return JsonConvert.DeserializeObject<ObservableCollection<DisponibilitaGiorno>>(risultato);
                }
            }
        }

        /// <summary>
        /// Same retry wrapper as the availability read but without a cache, so each call goes to
        /// the server.
        /// </summary>
        private async Task<ObservableCollection<PrenotazioneInChiaro>> LeggiPrenotazioni1(DateTime giorno, int id_postazione)
        {
            Analytics.TrackEvent("PrenotaQuando2 | LeggiDati");

            ObservableCollection<PrenotazioneInChiaro> fin = new ObservableCollection<PrenotazioneInChiaro>();
            var esito = await Policy.Handle<System.Net.WebException>()
                         .Or<HttpRequestException>()
                         .Or<TimeoutException>()
                         .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                         .ExecuteAndCaptureAsync(async () =>
                         {
                             return await LeggiPrenotazioni2(giorno, id_postazione);
                         });
            if (esito.Outcome == OutcomeType.Failure)
            {
                await App.Current.MainPage.DisplayAlert("Elenco", "Ci sono stati dei problemi nella creazione dell'elenco, riprova per favore", "OK");
                // After the last retry fails, the alert is shown and an empty list is returned,
                // leaving the station's column without bookings.
                return fin;
            }
            fin = esito.Result;

            return fin;
        }

        /// <summary>
        /// Posts barber, station and a one-day range to ListaPrenotazioni; on a non-network error
        /// the device also vibrates before the alert.
        /// </summary>
        private async Task<ObservableCollection<PrenotazioneInChiaro>> LeggiPrenotazioni2(DateTime giorno, int id_postazione)
        {
            Analytics.TrackEvent("PrenotaQuando2 | LeggiDati2");
            string risultato = "";
            Exception exception = null;

            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string urlLetturaDati = App.IndirizzoFunctions + "/api/ListaPrenotazioni";

                    client.DefaultRequestHeaders.Add("x-functions-key", await LeggiInformazioniMancanti.RecuperaKey(urlLetturaDati));

                    var mapInfo = new Dictionary<string, String>();
                    mapInfo.Add("id_barbiere", App.ID_Barbiere.ToString());
                    mapInfo.Add("id_postazione", id_postazione.ToString());
                    mapInfo.Add("iniziogiorno", giorno.Day.ToString());
                    mapInfo.Add("iniziomese", giorno.Month.ToString());
                    mapInfo.Add("inizioanno", giorno.Year.ToString());
                    mapInfo.Add("finegiorno", giorno.Day.ToString());
                    mapInfo.Add("finemese", giorno.Month.ToString());
                    mapInfo.Add("fineanno", giorno.Year.ToString());

                    var content = new StringContent(JsonConvert.SerializeObject(mapInfo), Encoding.UTF8, "application/json");
                    HttpResponseMessage messageH = await client.PostAsync(String.Format(urlLetturaDati), content);

                    risultato = await messageH.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex) when (!(ex is System.Net.WebException || ex is HttpRequestException || ex is TimeoutException))
            {
                // Same exception split as the availability read: network errors go to the retry,
                // anything else is handled here.
                exception = ex;
            }

            if (exception != null)
            {
                Analytics.TrackEvent("PrenotaQuando2 | LeggiDati2 | KO");
                Xamarin.Essentials.Vibration.Vibrate();
                await App.Current.MainPage.DisplayAlert("Elenco", "Ci sono stati dei problemi nella creazione dell'elenco, riprova per favore", "OK");
                return new ObservableCollection<PrenotazioneInChiaro>();
            }
            else
            {
                if (risultato == "Ci sono stati dei problemi")
                {
                    return new ObservableCollection<PrenotazioneInChiaro>();
                }
                else
                {
                    return JsonConvert.DeserializeObject<ObservableCollection<PrenotazioneInChiaro>>(risultato);
                }
            }
        }

        /// <summary>The first opening and the last closing of the days shown, as hour|minute|hour|minute.</summary>
        private async Task<string[]> ChiediMinMaxGiorniVisibili()
        {
            var orari = new List<TimeSpan[]>();
            for (int nGiorno = 0; nGiorno < nGiorniVisibili; nGiorno++)
            {
                // Each answer is split on '|' with non-numeric parts read as 0; only answers with
                // exactly four parts count, so an empty or failed reply for a day is skipped.
                var parti = (await ChiediMinMaxDisponibilita(DateTime.Today.AddDays(nGiorno))).Split('|').Select(x => int.TryParse(x, out int n) ? n : 0).ToArray();
                if (parti.Length == 4)
                {
                    orari.Add(new[] { new TimeSpan(parti[0], parti[1], 0), new TimeSpan(parti[2], parti[3], 0) });
                }
            }
            if (orari.Count == 0)
            {
                // No usable day gives an empty array, which CreaGriglia reads as 00:00 to 00:00.
                return new string[0];
            }
            // Earliest opening and latest closing across days: 9:00-13:00 and 8:30-12:00 give 8:30
            // and 13:00, returned as "8", "30", "13", "0".
            TimeSpan inizio = orari.Min(o => o[0]), fine = orari.Max(o => o[1]);
            return new[] { inizio.Hours, inizio.Minutes, fine.Hours, fine.Minutes }.Select(n => n.ToString()).ToArray();
        }

        /// <summary>
        /// Same cache-then-retry pattern as the availability read, caching the raw reply string for
        /// a day; after a failed retry it returns an empty string, which ChiediMinMaxGiorniVisibili
        /// skips.
        /// </summary>
        private async Task<string> ChiediMinMaxDisponibilita(DateTime giorno)
        {
            Analytics.TrackEvent("PrenotaQuando2 | ChiediMinMaxDisponibilita");

            // Cache key per barber and day, separate from the availability keys by its prefix.
            string chiave = "ChiediMinMaxDisponibilita" + "|" + App.ID_Barbiere.ToString() + "|" + giorno.ToShortDateString();

            string itemsFin = "";

            //MONKEY---------------------------
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                if (Barrel.Current.Exists(chiave))
                    return Barrel.Current.Get<string>(key: chiave);

            if (!Barrel.Current.IsExpired(key: chiave))
                if (Barrel.Current.Exists(chiave))
                    return Barrel.Current.Get<string>(key: chiave);
            var esito = await Policy.Handle<System.Net.WebException>()
                .Or<HttpRequestException>()
                .Or<TimeoutException>()
                .WaitAndRetryAsync(5, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2, retryAttempt)))
                .ExecuteAndCaptureAsync(async () =>
                {
                    return await ChiediMinMaxDisponibilita2(giorno);
                });
            if (esito.Outcome == OutcomeType.Failure)
            {
                await App.Current.MainPage.DisplayAlert("Lettura Dati", "Ci sono stati dei problemi con il collegamento, riprova per favore", "OK");
                return itemsFin;
            }
            itemsFin = esito.Result;
            Barrel.Current.Add(chiave, itemsFin, TimeSpan.FromDays(1));
            //MONKEY---------------------------

            return itemsFin;
        }

        /// <summary>
        /// Posts the day to LeggiPrimaEUltimaDisponibilitaGiorno and returns the body text
        /// unparsed; the caller splits it as hour|minute|hour|minute.
        /// </summary>
        private async Task<string> ChiediMinMaxDisponibilita2(DateTime giorno)
        {
            Analytics.TrackEvent("PrenotaQuando2 | ChiediMinMaxDisponibilita2");

            string risultato = "";
            Exception exception = null;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    string urlLetturaDati = App.IndirizzoFunctions + "/api/LeggiPrimaEUltimaDisponibilitaGiorno";

                    client.DefaultRequestHeaders.Add("x-functions-key", await LeggiInformazioniMancanti.RecuperaKey(urlLetturaDati));

                    var mapInfo = new Dictionary<string, String>();
                    mapInfo.Add("id", App.ID_Barbiere.ToString());
                    mapInfo.Add("giorno", giorno.Day.ToString());
                    mapInfo.Add("mese", giorno.Month.ToString());
                    mapInfo.Add("anno", giorno.Year.ToString());

                    var content = new StringContent(JsonConvert.SerializeObject(mapInfo), Encoding.UTF8, "application/json");
                    HttpResponseMessage messageH = await client.PostAsync(String.Format(urlLetturaDati), content);

                    risultato = await messageH.Content.ReadAsStringAsync();
                }
            }
            catch (Exception ex) when (!(ex is System.Net.WebException || ex is HttpRequestException || ex is TimeoutException))
            {
                // Non-network errors end here and return an empty string after the alert; network
                // ones go to the retry.
                exception = ex;
            }

            if (exception != null)
            {
                Analytics.TrackEvent("PrenotaQuando2 | ChiediMinMaxDisponibilita2 | KO");
                await App.Current.MainPage.DisplayAlert("Lettura Dati", "Ci sono stati dei problemi con il collegamento, riprova per favore", "OK");
                return "";
            }
            else
            {
                return risultato;
            }
        }

        /// <summary>
        /// Starts a 100 ms tick that counts vm.Time down from _nSeconds using the stopwatch; it
        /// does nothing if the watch is already running.
        /// </summary>
        private void StartTimer()
        {
            PrenotaQuando2ViewModel vm = this.BindingContext as PrenotaQuando2ViewModel;
            if (!vm.Stopwatch.IsRunning)
            {
                // Start your stopwatch
                vm.Stopwatch.Start();
                vm.TimerTextColor = Color.FromHex("#FFFFFF");
                Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
                {
                    // Remaining whole seconds: 120 seconds with 7.4 elapsed gives 113.
                    vm.Time = vm._nSeconds - (int)vm.Stopwatch.Elapsed.TotalSeconds;
                    // Under six seconds the timer turns red with white text and the black clock is
                    // hidden.
                    if (vm.Time < 6) { vm.TimerTextColor = Color.Red; vm.ColoreTestoTimer = Color.White; vm.IsVisibleClockBlack = false; }
                    // Time is over
                    if (vm.Time == 0)
                    {
                        // At zero the watch restarts, the grid is rebuilt, and this tick loop ends
                        // by returning false; the rebuild makes a fresh stopwatch and starts a new
                        // loop if the timer value is still non-zero.
                        vm.Stopwatch.Restart();
                        CreaGriglia();
                        return false;
                    }

                    // A stopped watch, as after a button tap, ends the tick loop.
                    if (!vm.Stopwatch.IsRunning)
                    {
                        return false;
                    }
                    return true;
                });
            }
        }


    }
}
