/*
 * Month data. Mes pairs a two-digit month number string with its Spanish name, and Meses is a list
 * pre-filled with the twelve months in calendar order.
 */
using System.Collections.Generic;

namespace Fenroza.Helpers
{
    public class Mes
    {

        /// <summary>
        /// Numero is a zero-padded string such as "01", not an integer.
        /// </summary>
        public string Numero { set; get; }
        public string Nombre { set; get; }
    }
    public class Meses : List<Mes>
    {
        public Meses()
        {
            // A list's index is the month number minus one, so [0] holds "01"/Enero and [11] holds
            // "12"/Diciembre. Each new Meses builds its own Mes objects.
            Add(new Mes { Numero = "01", Nombre = "Enero" });
            Add(new Mes { Numero = "02", Nombre = "Febrero" });
            Add(new Mes { Numero = "03", Nombre = "Marzo" });
            Add(new Mes { Numero = "04", Nombre = "Abril" });
            Add(new Mes { Numero = "05", Nombre = "Mayo" });
            Add(new Mes { Numero = "06", Nombre = "Junio" });
            Add(new Mes { Numero = "07", Nombre = "Julio" });
            Add(new Mes { Numero = "08", Nombre = "Agosto" });
            Add(new Mes { Numero = "09", Nombre = "Septiembre" });
            Add(new Mes { Numero = "10", Nombre = "Octubre" });
            Add(new Mes { Numero = "11", Nombre = "Noviembre" });
            Add(new Mes { Numero = "12", Nombre = "Diciembre" });
        }

    }
}
