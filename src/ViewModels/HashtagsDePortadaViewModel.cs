/*
 * Declares a ViewModelBase subclass whose only member is an empty constructor.
 */
using Fenroza.Lib.Clases;
using Fenroza.Lib.Model;
using Fenroza.ViewModels.Lib;
using Fenroza.Views;
using Xamarin.Forms;

namespace Fenroza.ViewModels
{
    public class HashtagsDePortadaViewModel : ViewModelBase
    {

        public HashtagsDePortadaViewModel()
        {
        }
    }
}
