/*
 * Declares an empty class whose constructor does nothing.
 */
namespace Fenroza
{
	public class SplashScreen
	{
        public SplashScreen()
        {
        }
	}
}
