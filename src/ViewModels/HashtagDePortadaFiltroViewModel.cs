/*
 * Declares an empty subclass of HashtagDePortadaViewModel that adds no members or behavior.
 */
using Fenroza.Lib.Clases;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HashtagDePortadaFiltroViewModel : HashtagDePortadaViewModel
    {
        public HashtagDePortadaFiltroViewModel()
        {
        }
    }
}
