/*
 * Cover-photo result; EstablecerSourceInFotos numbers each photo and joins its name onto
 * Directorio.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class ResultadoFotosDePortada : ResultadoWebService
   {
      public string Directorio { get; set; }
      public List<FotoDePortada> Fotos { get; set; }
      //------------------------------------------------------------------
      public ResultadoFotosDePortada()
      {
         Fotos = new List<FotoDePortada>();
      }
      //------------------------------------------------------------------
      internal void EstablecerSourceInFotos()
      {
         // Positions are 1-based: with three photos they read "1 / 3", "2 / 3", "3 / 3".
         int numero = 1;
         foreach (FotoDePortada foto in this.Fotos)
         {
            foto.NumeroDePosicion = numero.ToString() + " / " + this.Fotos.Count.ToString();
            // Built from NameFoto each time, so repeated calls give the same Source; an empty name
            // yields just the directory.
            foto.Source = this.Directorio + foto.NameFoto;
            numero = numero + 1;
         }
      }
      //------------------------------------------------------------------
   }
}
