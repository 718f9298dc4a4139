/*
 * Declares one asynchronous scan operation whose result arrives as a string.
 */
using System.Threading.Tasks;   

namespace AlteDor
{
    public interface IScanner
    {
         Task<string> Scan();
    }
}
