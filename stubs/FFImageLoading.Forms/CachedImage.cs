// Stand-in for FFImageLoading.Forms' CachedImage: a plain view holding the image it shows (Source) and
// how (Aspect). A "resource://Name" source (from XAML, a binding, a style or code) is read from the
// embedded resource Name; any other string is taken as Xamarin.Forms takes it. Nothing is drawn.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        // Typed object so that a string reaches the converter below, not Xamarin.Forms' own uri source.
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(object), typeof(CachedImage), null, coerceValue: (immagine, valore) => Converti(valore));

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        public List<ITransformation> Transformations { get; } = new List<ITransformation>();

        private static object Converti(object valore)
        {
            if (valore is string testo)
            {
                return new ImageSourceConverter().ConvertFromInvariantString(testo);
            }
            if (valore is UriImageSource uri && ImageSourceConverter.IsResource(uri.Uri.OriginalString))
            {
                return new ImageSourceConverter().ConvertFromInvariantString(uri.Uri.OriginalString);
            }
            return valore;
        }
    }
}
