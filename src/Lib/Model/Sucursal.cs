/*
 * Editable branch record with identity, addresses, location, contact data, working hours and
 * status. It also holds an optional binary photo and a list of hour blocks. The constructor zeroes
 * the ids, starts the branch active and not closed, and gives it an empty hour list. ToString
 * shows the commercial name.
 */
using Fenroza.Lib.Clases;
using Fenroza.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Fenroza.Lib.Model
{
   public class Sucursal
   {
      public int              SucursalId                       { get; set; }
      public string           Identificacion                   { get; set; }
      public int              TipoPersonaId                    { get; set; }
      public string           NombreComercial                  { get; set; }
      public string           NombreOrRazonSocial              { get; set; }
      public string           DireccionComercial               { get; set; }
      public string           DireccionFiscal                  { get; set; }
      public string           SourceFotoSucursal               { get; set; }
      public string           Color                            { get; set; }
      public int             PaisId                            { get; set; }
      public int              PaisEstadoId                    { get; set; }
      public int              PaisEstadoLocalidadId           { get; set; }
      /// <summary>
      /// Latitude and longitude are kept as strings; nothing here parses or validates them.
      /// </summary>
      public string           Latidud                         { get; set; }
      public string           Longitud                        { get; set; }
      public string           Telefono                        { get; set; }
      public string           Email                           { get; set; }
      /// <summary>
      /// Is24Horas, HorarioDeTrabajo and BloquesHorarioDeTrabajo are independent fields; nothing
      /// here derives one from another.
      /// </summary>
      public bool             Is24Horas                       { get; set; }
      public string           HorarioDeTrabajo                { get; set; }
      public bool             IsCerradaPorCualquierMotivo     { get; set; }
      public string           MotivoDelCierre                 { get; set; }
      public bool             IsActiva                        { get; set; }
      /// <summary>
      /// Untyped photo payload, null until a photo is attached.
      /// </summary>
      public Object           FotoSucursalBinario             { get; set; }
      //------------------------------------------------
      public List<SucursalHorarioDeTrabajo>   BloquesHorarioDeTrabajo;
      //------------------------------------------------------------------
      public Sucursal()
      {
         SucursalId                    = 0;
         TipoPersonaId                 = 0;
         // PaisId is not set here but, being an int, also starts at 0.
         PaisEstadoId                 = 0;
         PaisEstadoLocalidadId         = 0;
         Is24Horas                     = false;
         IsCerradaPorCualquierMotivo   = false;
         IsActiva                      = true;
         FotoSucursalBinario           = null;
         // A public field, filled with an empty list so hour blocks can be added at once.
         BloquesHorarioDeTrabajo= new List<SucursalHorarioDeTrabajo>();
      }
      /// <summary>
      /// Controls that render the object through ToString show NombreComercial.
      /// </summary>
      public override string ToString()
      {
         return NombreComercial;
      }
      //------------------------------------------------------------------
   }
}
