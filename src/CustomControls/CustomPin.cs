/*
 * Map pin that also holds a Url string.
 */
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Fenroza.CustomControls
{
    public class CustomPin : Pin
    {
        public string Url { get; set; }
    }
}
