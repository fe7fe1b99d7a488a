/*
 * Checks the registration form held in the view model's bound properties and, if all checks pass,
 * registers the customer through CreaClienteN and reloads FirstPage with the phone number. The
 * checks run one after another without returning early, so a user with several errors sees one
 * alert for each failure, in order, and each failing field is shaken through its shake command.
 * The name fields are trimmed in place before ComponiDescrizione builds the description from them.
 * Three boolean flags gate the network call, and the request is sent only when all of them are
 * still true.
 */
using Acr.UserDialogs;
using TeldeVex.Models;
using TeldeVex.Resources;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using TeldeVex.Helpers;
using FFImageLoading.Svg.Forms;

namespace TeldeVex.ViewModels
{
	public partial class FirstPageViewModel : BindableBase, IInitializeAsync
	{

		/// <summary>
		/// The description is "Nome Cognome", trimmed and cut to 50 characters; a 60-character
		/// full name keeps only its first 50, and if one name is missing the other stands
		/// alone. The form and the social sign-in's registration send it.
		/// </summary>
		private void ComponiDescrizione()
		{
			Descrizione = ((Nome ?? "").Trim() + " " + (Cognome ?? "").Trim());

			Descrizione = Descrizione.Trim();
			if (Descrizione.Length > 50)
			{
				Descrizione = Descrizione.Substring(0, 50);
			}
		}

		/// <summary>
		/// Returns once every alert has been dismissed and, on success, after navigation finishes;
		/// a failed check shows an alert and clears a flag rather than throwing.
		/// </summary>
		public async Task CreaCliente()
		{
			Analytics.TrackEvent("FirstPage | ScriviDati", null);

			var ControlloCognome = true;

			if (string.IsNullOrEmpty(Cognome))
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.DescrizioneNecessaria, AppResources.AlertOK);
				ShakeCommandCognome.Execute(null);

				ControlloCognome = false;
			}
			else
			{
				Cognome = Cognome.Trim();
			}

			var ControlloNome = true;

			if (string.IsNullOrEmpty(Nome))
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.DescrizioneNecessaria, AppResources.AlertOK);
				ShakeCommandNome.Execute(null);

				ControlloNome = false;
			}
			else
			{
				Nome = Nome.Trim();
			}

			// Must run after both names are trimmed; with Nome "  " and Cognome null the
			// description becomes "", and the zero-length branch below reports it.
			ComponiDescrizione();

			if (Descrizione == null)
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.DescrizioneNecessaria, AppResources.AlertOK);
				ShakeCommandDescrizione.Execute(null);

				ControlloNome = false;
			}
			else
			{
				Descrizione = Descrizione.Trim();
				if (Descrizione.Length == 0)
				{
					await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.DescrizioneNecessaria, AppResources.AlertOK);
					ShakeCommandDescrizione.Execute(null);

					ControlloNome = false;
				}
			}

			// Besides the phone checks, the email, terms and privacy failures below also clear
			// this flag, so it carries all of them into the final gate.
			var ControlloCellulare = true;
			var NoAvvisoInvioPassword = false;

			if (NCellulare == null)
			{
				await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResources.AlertMsgCellularePresente, AppResources.Registrazione, null);
				ShakeCommandCellulare.Execute(null);

				ControlloCellulare = false;
			}
			else
			{
				NCellulare = NCellulare.Trim();

				// Both the length test and the digit test run, so "12ab" raises two alerts;
				// "3331234567" (10 digits) or any 9-digit number passes both.
				if (NCellulare.Length != 10 && NCellulare.Length != 9)
				{
					await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.AlertMsgCifreCellulare, AppResources.AlertOK);
					ShakeCommandCellulare.Execute(null);

					ControlloCellulare = false;
				}

				if (!NCellulare.All(char.IsDigit))
				{
					await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.AlertMsgSoloCifreCellulare, AppResources.AlertOK);
					ShakeCommandCellulare.Execute(null);

					ControlloCellulare = false;
				}

				if (PrefissoScelto == null)
				{
					await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResources.AlertMsgPrefissoPresente, AppResources.Registrazione, null);
					ShakeCommandCellulare.Execute(null);

					ControlloCellulare = false;
				}
			}

			// The email is checked only when its field is visible; when the field is hidden,
			// Email1 is ignored whatever it holds.
			if (IsVisibleEmail)
			{
				if (string.IsNullOrEmpty(Email1))
				{
					await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResources.EmailObbligatoria, AppResources.Registrazione, null);
					ShakeCommandEmail.Execute(null);

					ControlloCellulare = false;
				}
				else
				{
					//verifico se email è valida

					if (!Utility.IsValidEmail(Email1))
					{

						await Acr.UserDialogs.UserDialogs.Instance.AlertAsync(AppResources.MsgValidazioneEmail, AppResources.Registrazione, null);
						ShakeCommandEmail.Execute(null);

						ControlloCellulare = false;
					}
				}
			}

			if (!CondizioniGenerali)
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.AccettaCondizioniGenerali, AppResources.AlertOK);

				ControlloCellulare = false;
			}

			if (!Privacy)
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.AccettaPrivacy, AppResources.AlertOK);

				ControlloCellulare = false;
			}

			if (ControlloCognome && ControlloNome && ControlloCellulare)
			{
				// The button is disabled before awaiting CreaClienteN so it can't be pressed again
				// while the request runs; both branches that handle a non-empty reply enable it
				// again.
				IsEnableBtnRegistra = false;

				var sRisposta = await CreaClienteN();

				if (sRisposta != "")
				{
					// Any reply containing "OK" counts as success; any other non-empty reply is
					// shown to the user word for word as the error message.
					if (sRisposta.Contains("OK"))
					{

						if (!NoAvvisoInvioPassword)
						{
							await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, AppResources.RegistrazioneVerifica, AppResources.AlertOK);
						}

						//la registrazione è andata a buon fine

						var navigationParams = new NavigationParameters();
						// FirstPage receives the chosen prefix and the trimmed number under these
						// keys; the leading slash in the page URI makes Prism reset the navigation
						// stack to that page.
						navigationParams.Add("prefissoncellulare", PrefissoScelto);
						navigationParams.Add("NCellulare", NCellulare);
						IsEnableBtnRegistra = true;
						await _navigationService.NavigateAsync("/FirstPage", navigationParams);

					}
					else
					{
						Analytics.TrackEvent("FirstPage | ScriviDati | NON VALIDO", null);
						Vibration.Vibrate();
						IsEnableBtnRegistra = true;
						await Application.Current.MainPage.DisplayAlert(AppResources.Registrazione, sRisposta, AppResources.AlertOK);
					}
				}
			}
		}

	}
}
