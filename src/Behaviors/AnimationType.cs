namespace TeldeVex.Behaviors
{
    /// <summary>
    /// The animation a ViewTappedButtonBehavior plays on its view when tapped.
    /// </summary>
    public enum AnimationType
    {
        Scale
    }
}
