using System;
using System.Threading.Tasks;
using Microsoft.AppCenter.Analytics;

namespace TeldeVex.Helpers
{
    public static class TaskHelper
    {
        /// <summary>Starts the task without waiting for it; a failure is tracked, not thrown.</summary>
        public static async void FireAndForget(Func<Task> azione)
        {
            try
            {
                await azione();
            }
            catch (Exception e)
            {
                Analytics.TrackEvent("FireAndForget | KO | " + e.Message);
            }
        }
    }
}
