// Stand-in for TwinTechsLib's cell cache (IFastCellCache and FastCellCache.Instance, TwinTechs.Controls), with the
// member the app calls. The stand-in FastCell keeps no native views, so there is nothing to flush.
namespace TwinTechs.Controls
{
    public interface IFastCellCache
    {
        /// <summary>
        /// Drops every cached cell view, so lists rebuild their cells.
        /// </summary>
        void FlushAllCaches();
    }

    public sealed class FastCellCache : IFastCellCache
    {
        private static readonly FastCellCache instance = new FastCellCache();

        private FastCellCache()
        {
        }

        public static FastCellCache Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Does nothing: no cell views are cached here.
        /// </summary>
        public void FlushAllCaches()
        {
        }
    }
}
