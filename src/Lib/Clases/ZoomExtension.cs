/*
 * An extension that keeps a double within [min, max]: 5.0.Clamp(0, 3) is 3. When min > max it
 * returns max.
 */
using System;

namespace Fenroza.Lib.Clases
{
    public static class ZoomExtension
    {
        public static double Clamp(this double self, double min, double max)
        {
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
