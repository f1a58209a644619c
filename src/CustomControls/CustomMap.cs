/*
 * Map that carries a caller-assigned list of CustomPin entries, null until set.
 */
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Fenroza.CustomControls
{
    public class CustomMap : Map
    {
        public List<CustomPin> CustomPins { get; set; }

        public CustomMap()
        {

        }



    }
}
