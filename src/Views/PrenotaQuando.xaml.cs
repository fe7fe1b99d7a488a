/*
 * Runs a five-minute booking countdown each time the page appears, after a platform-specific
 * delay. The countdown state lives on the PrenotaQuandoViewModel binding context. TimerIsActive
 * both keeps a second timer from starting and lets other code stop the running one. At ten seconds
 * left the timer text changes colour and the black clock is hidden. At zero the appointment lock
 * is released and the expiry popup is shown.
 */
using System;
using System.Threading.Tasks;
using TeldeVex.Helpers;
using TeldeVex.Models;
using TeldeVex.Views.Popup;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TeldeVex.ViewModels;

namespace TeldeVex.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrenotaQuando : ContentPage
    {
        public PrenotaQuando()
        {
            InitializeComponent ();

            labelDallo.SizeChanged += LabelDallo_SizeChanged;
            labelAlle.SizeChanged += LabelAlle_SizeChanged;

            // QUESTO EVENTO FA SCATTARE IL TIMER, OGNI VOLTA CHE APPARE A SCHERMO QUESTA VIEW
            this.Appearing += async (sender, e) =>
            {
                // The wait before counting starts is 4250 ms on Android and 2850 ms on iOS, with
                // none on other platforms.
                if (Device.RuntimePlatform == Device.Android)
                {
                    await Task.Delay(4250);
                }
                else
                if (Device.RuntimePlatform == Device.iOS)
                {
                    await Task.Delay(2850);
                }
                
                // Nothing starts if the binding context is not a PrenotaQuandoViewModel or a
                // countdown is already active.
                if ((BindingContext as PrenotaQuandoViewModel != null) && (((PrenotaQuandoViewModel)BindingContext).TimerIsActive == false))
                {
                    var prenotaQuando = (PrenotaQuandoViewModel)BindingContext;

                    prenotaQuando.TimerIsActive = true;

                    prenotaQuando.ColoreTestoTimer = (Color)Application.Current.Resources["PrimaryColorPink"];

                    prenotaQuando.IsVisibleClockBlack = true;

                    // 300 one-second ticks give five minutes.
                    prenotaQuando.Time = 300;

                    Device.StartTimer(TimeSpan.FromSeconds(1), () =>
                    {
                        // Once other code sets TimerIsActive to false, the next tick returns false
                        // and the timer ends.
                        if (prenotaQuando.TimerIsActive == true)
                        {
                            prenotaQuando.Time--;

                            // Time is decremented before these checks, so the colour change comes
                            // on the 290th tick and expiry on the 300th.
                            if (prenotaQuando.Time == 10)
                            {
                                prenotaQuando.ColoreTestoTimer = (Color)Application.Current.Resources["PantoneChili"];

                                prenotaQuando.IsVisibleClockBlack = false;
                            }
                            else if (prenotaQuando.Time == 0)
                            {
                                // STORNO IL LOCK
                                if (prenotaQuando != null
                                    &&
                                    prenotaQuando.StatoBeautyAppointment != null)
                                {
                                    // The unlock runs on a background task that is not awaited, so
                                    // navigation to the popup does not wait for it.
                                    Task.Run(async () => await CqrsBeautyAppointmentExtension.LockAppuntamento(prenotaQuando.StatoBeautyAppointment, "VUOTO", "", prenotaQuando.StatoUtente.Id_Utente, Constants.LockDurationInMinutes, "UNLOCK"));
                                }

                                var navContext1 = Application.Current.MainPage.ToNavigationContext();
                                var categoriePage = navContext1.GetNavigationService();
                                categoriePage.NavigateAsync(nameof(PopupScadutoPrenotaQuando));

                                // TimerIsActive stays true here, so a later Appearing starts no
                                // new countdown unless other code clears it.
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }

                        return true; // return true to repeat counting, false to stop timer

                    });

                }             
                
            };
        }
    }
}
