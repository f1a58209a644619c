/*
 * User with contact data and a per-permission list saying which permissions are assigned.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class UsuarioConPermiso
   {
      public int              PersonaId  { get; set; }
      public string           Nombre     { get; set; }
      public string           Email      { get; set; }
      public string           Telefono   { get; set; }
      /// <summary>
      /// Not initialized here, so it stays null until filled.
      /// </summary>
      public List<UsuarioPermiso> Permisos   { get; set; }
      //------------------------------------------------------------------
   }
}
