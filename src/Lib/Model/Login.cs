/*
 * Username and password pair; the constructor sets nothing.
 */
namespace Fenroza.Lib.Model
{
    public class Login
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public Login()
        {

        }
    }
}
