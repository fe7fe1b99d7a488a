/*
 * Holds or releases a booking slot through a single backend call. The slot's station, time and
 * length go out together with the caller's status, note, user, minutes and action. The reply then
 * decides both the returned flag and the slot's Locked flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TeldeVex.Models;
using TeldeVex.Services;

namespace TeldeVex.Helpers
{
    /// <summary>Holds ("LOCK") or releases ("UNLOCK") a slot on the backend while the customer books it.</summary>
    public static class CqrsBeautyAppointmentExtension
    {
        /// <summary>True when the backend did what was asked.</summary>
        public static async Task<bool> LockAppuntamento(PrenotazioneInChiaro appuntamento, string stato, string note, string idUtente, int minuti, string azione)
        {
            // The time is sent down to the minute, with seconds dropped, together with the barber
            // taken from App.ID_Barbiere.
            string risposta = await PrenotazioniService.Chiama("LockAppuntamento", new Dictionary<string, string>
            {
                { "id_barbiere", App.ID_Barbiere },
                { "id_postazione", appuntamento.ID_Postazione.ToString() },
                { "dataora", appuntamento.DataOra.ToString("yyyy-MM-ddTHH:mm") },
                { "nminuti", appuntamento.NMinuti.ToString() },
                { "stato", stato },
                { "note", note },
                { "id_utente", idUtente },
                { "minuti", minuti.ToString() },
                { "azione", azione }
            });
            // Locked is true only after a successful LOCK. Every UNLOCK, even one that succeeds,
            // and every failed call set it to false.
            appuntamento.Locked = risposta == "OK" && azione == "LOCK";
            // Only a reply of exactly "OK" counts as success; any other text, or null, gives
            // false.
            return risposta == "OK";
        }
    }
}
