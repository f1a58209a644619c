/*
 * A named menu group that is itself a list of AItemMenu. Items returns this same instance, so
 * changes through either are the same list.
 */
using Fenroza.Lib.Interfaces;
using System.Collections.Generic;

namespace Fenroza.Lib.Clases
{
    public class GrupoDeMenu : List<AItemMenu>
    {
        public string NombreDelGrupo { get; set; }
        public List<AItemMenu> Items { get { return this; } }
        public GrupoDeMenu(string nombre_del_grupo)
        {
            NombreDelGrupo = nombre_del_grupo;
        }
    }
}
