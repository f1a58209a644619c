/*
 * Button that starts hidden and becomes visible when its binding context changes while its Text is
 * non-empty.
 */
using System;
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    public class ButtonSimilares : Button
    {
        public ButtonSimilares()
        {
            IsVisible = false;
            BindingContextChanged += LabelSimilares_BindingContextChanged;
        }

        private void LabelSimilares_BindingContextChanged(object sender, EventArgs e)
        {
            // The button is only ever shown here. Later empty text does not hide it again.
            if (Text != null && Text != "")
            {
                IsVisible = true;
            }
        }

        private void LabelProductosSimilaresClickedAsync()
        {

        }
    }
}
