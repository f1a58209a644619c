/*
 * Supplies the title bar background and text colours as strings. They come from the company held
 * in WebService.Empresa, or default to white background and black text while that company is null.
 */
using Xamarin.Forms;

using Fenroza.Lib.WebServices.Base;

namespace Fenroza.ViewModels
{
    public class CustomNavigationPageViewModel
    {
        public string ColorFondoBarraDeTitulo
        {
            get
            {
                if (WebService.Empresa != null)
                {
                    // The company's value is returned as is, even when it is empty; the default
                    // applies only when the company object itself is null.
                    return WebService.Empresa.ColorFondoBarraDeTitulo;
                }
                else
                {
                    return "White";
                }
            }
        }

        public string ColorTextoBarraDeTitulo
        {
            get
            {
                if (WebService.Empresa != null)
                {
                    return WebService.Empresa.ColorTextoBarraDeTitulo;
                }
                else
                {
                    return "Black";
                }
            }
        }
    }
}
