// Stand-in for FFImageLoading.Svg.Forms' SvgCachedImage: a CachedImage (a plain Image) showing its svg Source.
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
