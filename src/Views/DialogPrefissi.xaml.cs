/*
 * Grid-based view whose constructor only builds the layout declared in its XAML.
 */
using Prism.Services;

using Xamarin.Forms;

namespace TeldeVex.Views
{
    public partial class DialogPrefissi : Grid
    {
        public DialogPrefissi() => InitializeComponent();
    }
}
