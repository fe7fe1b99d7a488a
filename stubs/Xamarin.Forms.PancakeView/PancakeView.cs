// Stand-in for Xamarin.Forms.PancakeView: a plain ContentView (the code only sets its size and Content).
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
    }
}
