// Stand-in for Splat's BitmapLoader: LoadFromResource reads no file here, it returns a bitmap
// that only knows the resource name it was asked for (its ToString()).
using System.Threading.Tasks;

namespace Splat
{
    public sealed class BitmapLoader
    {
        public static BitmapLoader Current { get; } = new BitmapLoader();

        private BitmapLoader()
        {
        }

        public Task<IBitmap> LoadFromResource(string source, float? desiredWidth, float? desiredHeight)
        {
            return Task.FromResult<IBitmap>(new ResourceBitmap(source));
        }

        private sealed class ResourceBitmap : IBitmap
        {
            private readonly string _source;

            public ResourceBitmap(string source)
            {
                _source = source;
            }

            public override string ToString()
            {
                return _source;
            }
        }
    }
}
