/*
 * A CollectionView that scrolls to the item bound to its ScrollToItem property.
 */
using Xamarin.Forms;

namespace TeldeVex.CustomControls
{
    /// <summary>
    /// A CollectionView that scrolls to the item bound to ScrollToItem whenever it changes.
    /// </summary>
    public class CollectionViewEx : CollectionView
    {
        /// <summary>
        /// The callback fires only when the value actually changes, so setting the same item again
        /// does not scroll a second time.
        /// </summary>
        public static readonly BindableProperty ScrollToItemProperty =
            BindableProperty.Create(nameof(ScrollToItem), typeof(object), typeof(CollectionViewEx), propertyChanged: ScrollToItemCambiato);

        public object ScrollToItem
        {
            get => GetValue(ScrollToItemProperty);
            set => SetValue(ScrollToItemProperty, value);
        }

        private static void ScrollToItemCambiato(BindableObject bindable, object vecchio, object nuovo)
        {
            // A null item is ignored, so clearing the property never scrolls; otherwise the item
            // is centred in the view.
            if (nuovo != null)
                ((CollectionViewEx)bindable).ScrollTo(nuovo, position: ScrollToPosition.Center);
        }
    }
}
