/*
 * Declares a class whose only member is an empty constructor, with no state.
 */
using Fenroza.Lib.Clases;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HashtagDePortadaViewModel
    {
        public HashtagDePortadaViewModel()
        {


        }
    }
}
