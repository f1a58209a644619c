/*
 * Adds nothing beyond what ViewModelBase provides.
 */
using Fenroza.Lib.WebServices.Base;
using Fenroza.ViewModels.Lib;

namespace Fenroza.ViewModels
{
    public class BuscadorDeProductosViewModel : ViewModelBase
    {
       
        public BuscadorDeProductosViewModel()
        {

        }
    }
}
