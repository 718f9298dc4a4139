/*
 * Downloads a URL as bytes or text through one HttpClient that each CHttpClient instance keeps and
 * reuses.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
namespace AlteDor
{
    public class CHttpClient
    {
        HttpClient client = new HttpClient();

        public async Task<byte[]> GetByteWebData(string url)
        {
            // Any exception, including network and HTTP status failures, becomes null, so callers
            // must check for null before using the result.
            try
            {
                return await client.GetByteArrayAsync(url);
            }
            catch (Exception)
            {
                return null;
            }


        }

        public async Task<string> GetStringWebData(string url)
        {
            try
            {
                return await client.GetStringAsync(url);
            }
            catch (Exception)
            {
                return null;
            }

        }


    }
}
