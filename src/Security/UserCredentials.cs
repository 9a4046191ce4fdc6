/*
 * Holds a username and password pair, set after construction or together through the two-argument
 * constructor.
 */
namespace Renlerio.Core.Security
{
    public class UserCredentials
    {
        public UserCredentials() { }
        public UserCredentials(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public string Username { get; set; }
        public string Password { get; set; }
    }
}
