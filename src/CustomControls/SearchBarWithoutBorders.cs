using Xamarin.Forms;

namespace TeldeVex.CustomControls
{
    /// <summary>
    /// A SearchBar that the platform draws without its border.
    /// </summary>
    public class SearchBarWithoutBorders : SearchBar
    {
    }
}
