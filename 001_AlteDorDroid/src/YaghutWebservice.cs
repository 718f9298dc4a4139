/*
 * Static fields that hold a session ID and customer code for the whole process.
 */
namespace AlteDor.Droid
{
    public static class YaghutWebservice
    {
        public static string SessionID;
        public static string CustomerCode;
    }
}
