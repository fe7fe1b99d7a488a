using System;
using Xamarin.Forms;

namespace TeldeVex.Helpers
{
    /// <summary>
    /// Trigger action that makes the element swell and shrink back, as a press feedback.
    /// </summary>
    public class ExpandButtonTriggerAction : TriggerAction<VisualElement>
    {
        protected override async void Invoke(VisualElement elemento)
        {
            try
            {
                await elemento.ScaleTo(1.1, 75, Easing.CubicOut);
                await elemento.ScaleTo(1, 75, Easing.CubicIn);
            }
            catch (Exception)
            {
                // Without an animation ticker (no platform) the element just doesn't move.
            }
        }
    }
}
