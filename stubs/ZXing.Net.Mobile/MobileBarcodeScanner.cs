// Stand-in for ZXing.Net.Mobile's Android scanner (ZXing.Mobile.MobileBarcodeScanner) and the ZXing.Result it gives,
// with the members the app calls. There is no camera: a scan ends at once with the text a driver (a test) put in
// NextScan, or with no result (null) when it put none, as when the user cancels the scanner.
using System.Threading.Tasks;
using Android.Content;

namespace ZXing
{
    public class Result
    {
        public Result(string text) { Text = text; }

        public string Text { get; }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public MobileBarcodeScanner(Context context) { }

        public static string NextScan { get; set; }

        public Task<ZXing.Result> Scan() { return Task.FromResult(NextScan == null ? null : new ZXing.Result(NextScan)); }
    }
}
