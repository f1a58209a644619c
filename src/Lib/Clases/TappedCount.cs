/*
 * Detects a double tap on the same object within 1400 ms. The state is static, so all callers
 * share a single tracker.
 */
using System;

namespace Fenroza.Lib.Clases
{
    public class TappedCount
    {
        static Object objeto;
        static int cont;
        static DateTime primer_tapped;
        internal static bool IsDoubleTapped(object objeto)
        {
            // A tap on a different object restarts the count with that object as the new
            // candidate.
            if (TappedCount.objeto != objeto)
            {
                TappedCount.objeto = objeto;
                primer_tapped = DateTime.Now;
                cont = 1;
            }
            else
            {
                cont++;
                var diff = (DateTime.Now - primer_tapped).TotalMilliseconds;
                // Example: tap A at 0 ms and again at 900 ms gives cont 2 and diff 900, so the
                // result is true. At 1500 ms the state clears instead, and the next tap starts
                // fresh.
                if (diff <= 1400 && cont == 2)
                {
                    TappedCount.objeto = null;
                    return true;
                }
                else
                {
                    TappedCount.objeto = null;
                    cont = 0;
                }
            }
            return false;
        }
    }
}
