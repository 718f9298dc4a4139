/*
 * Registered as the Xamarin.Forms dependency for IScanner, it opens a ZXing camera scanner and
 * returns the decoded text, or null when no result comes back.
 */
using AlteDor.Droid;
using Xamarin.Forms;
using ZXing.Mobile;
using System.Threading.Tasks;

[assembly: Dependency(typeof(Scanner))]
namespace AlteDor.Droid
{
    public class Scanner : IScanner
    {
        public async Task<string> Scan()
        {
            var scanner = new MobileBarcodeScanner(Xamarin.Forms.Forms.Context);
            var result = await scanner.Scan();
            return result == null ? null : result.Text;
        }
    }
}
