/*
 * Builds the fixed seven-day list with Lunes first. Each call returns a new list, so a caller can
 * change it freely.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class DiasDeLaSemanaLista
    {
        public static List<DiaDeLaSemana> Listado()
        {
            return new List<DiaDeLaSemana>
            {
                new DiaDeLaSemana
                {
                    // Numero runs from 0 for Lunes to 6 for Domingo. System.DayOfWeek has Sunday
                    // as 0, so Numero cannot be cast to DayOfWeek directly.
                    Numero = 0,
                    Nombre = "Lunes"
                },
                new DiaDeLaSemana
                {
                    Numero = 1,
                    Nombre = "Martes"
                },
                new DiaDeLaSemana
                {
                    Numero = 2,
                    Nombre = "Miercoles"
                },
                new DiaDeLaSemana
                {
                    Numero = 3,
                    Nombre = "Jueves"
                },
                new DiaDeLaSemana
                {
                    Numero = 4,
                    Nombre = "Viernes"
                },
                new DiaDeLaSemana
                {
                    Numero = 5,
                    Nombre = "Sabado"
                },
                new DiaDeLaSemana
                {
                    Numero = 6,
                    Nombre = "Domingo"
                }
            };
        }
    }
}
