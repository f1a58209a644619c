/*
 * Holds an IEfectOpacity target. The private AplicarEfecto sets its ValueOpacity to 1, and the
 * internal AplicarEfect has an empty body and completes at once.
 */
using Fenroza.Lib.Interfaces;
using System.Threading.Tasks;

namespace Fenroza.Lib.Clases
{
    public class EfectoOpacity
    {
        IEfectOpacity IEfectOpacity;
        public EfectoOpacity(IEfectOpacity IEfectOpacity)
        {
            this.IEfectOpacity = IEfectOpacity;
        }

        private async Task AplicarEfecto()
        {
            IEfectOpacity.ValueOpacity = 1;
        }
        internal async Task AplicarEfect()
        {
        }

    }
}
