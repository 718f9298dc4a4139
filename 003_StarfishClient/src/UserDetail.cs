/*
 * Holds a user's name, password and channel as settable strings.
 */
namespace Starfish.Client
{
    public class UserDetail
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Channel { get; set; }
    }
}
