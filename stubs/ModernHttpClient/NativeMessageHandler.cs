// Stand-in for ModernHttpClient's NativeMessageHandler (the platform's native HTTP stack):
// here it hands every request on to .NET's own HttpClientHandler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
