/*
 * Gray label showing its hashtag as # plus the tag plus a space; tapping it pushes a
 * ProductosFiltradosPorHashtag page built from that hashtag.
 */
using Fenroza.Views;
using System;
using Xamarin.Forms;

namespace Fenroza.CustomControls
{
    public class LabelHashtag : Label
    {
        string hashtag;

        public LabelHashtag(string hashtag)
        {
            this.hashtag = hashtag;
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += OnClickedObjeto;
            GestureRecognizers.Add(tapGestureRecognizer);

            this.Text = "#" + hashtag + " ";
            this.TextColor = Color.Gray;
        }

        private async void OnClickedObjeto(object sender, EventArgs e)
        {
            var productosPorHashtags = new ProductosFiltradosPorHashtag(hashtag, true);
            // Navigation is the label's own inherited property, so no page reference has to be
            // passed in.
            await Navigation.PushAsync(productosPorHashtags);
        }
    }
}
