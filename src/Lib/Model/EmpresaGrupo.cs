/*
 * Named group of a company's Sucursal items, with its coordinates held as strings.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class EmpresaGrupo
    {
        public int Id { get; set; }
        public int EmpresaId { get; set; }
        public string Nombre { get; set; }
        public string Latitud { get; set; }
        public string Longitud { get; set; }
        public List<Sucursal> Sucursales { get; set; }

        /// <summary>
        /// Sucursales starts empty, so items can be added at once. ToString returns Nombre for
        /// display in lists.
        /// </summary>
        public  EmpresaGrupo()
        {
            Id = 0;
            EmpresaId = 0;
            Sucursales = new List<Sucursal>();
        }
        public override string ToString()
        {
            return this.Nombre;
        }
    }
}
