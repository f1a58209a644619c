/*
 * Holds a map Position and a Radius, both assigned by callers.
 */
using Xamarin.Forms.Maps;

namespace  Fenroza.CustomControls
{
    public class CustomCircle
    {
        public Position Position { get; set; }
        public double Radius { set; get; }

        public CustomCircle()
        {
        }
    }
}
