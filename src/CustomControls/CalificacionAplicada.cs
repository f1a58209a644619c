/*
 * FlexLayout subclass whose constructor adds no behaviour of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Fenroza.CustomControls
{
    public class CalificacionAplicada : FlexLayout
    {
        public CalificacionAplicada()
        {
        }
    }
}
