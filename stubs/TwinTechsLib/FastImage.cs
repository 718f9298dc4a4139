// Stand-in for TwinTechsLib's FastImage (TwinTechs.Controls), a cached image view. Here it is a plain Xamarin.Forms
// Image; the app only sets its Source.
using Xamarin.Forms;

namespace TwinTechs.Controls
{
    public class FastImage : Image
    {
    }
}
