/*
 * Label that starts hidden and becomes visible once a binding context change finds non-empty Text.
 */
using System;
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    public class LabelSimilares : Label
    {
        public LabelSimilares()
        {
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) => {
                LabelProductosSimilaresClickedAsync();
            };
            this.IsVisible = false;
            this.BindingContextChanged += LabelSimilares_BindingContextChanged;
        }

        private void LabelSimilares_BindingContextChanged(object sender, EventArgs e)
        {
            // Checked only when the binding context changes, and it only ever sets IsVisible to
            // true, never back to false.
            if(this.Text != null &&  this.Text != "")
            {
                this.IsVisible = true;
            }            
        }

        private void LabelProductosSimilaresClickedAsync()
        {
        }
    }
}
