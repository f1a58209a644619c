/*
 * Button whose constructor sets filter.png as its image.
 */
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    public class ButtonFilter : Button
    {
        public ButtonFilter()
        {
            ImageSource = "filter.png";
        }
    }
}
