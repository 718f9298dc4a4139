// Stand-in for Splat's IBitmap: the app only passes it from BitmapLoader to UserDialogs.ShowImage.
namespace Splat
{
    public interface IBitmap
    {
    }
}
