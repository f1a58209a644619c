/*
 * One permission row for a user: the id, the name and whether it is assigned.
 */
namespace Fenroza.Lib.Model
{
   public class UsuarioPermiso
   {
      public int     PermisoId            { get; set; }
      public string  PermisoNombre        { get; set; }
      public bool    IsPermisoAsignado    { get; set; }
      //------------------------------------------------------------------
   }
}
