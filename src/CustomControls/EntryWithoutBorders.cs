using Xamarin.Forms;

namespace TeldeVex.CustomControls
{
    /// <summary>
    /// An Entry that the platform draws without its border or underline.
    /// </summary>
    public class EntryWithoutBorders : Entry
    {
    }
}
