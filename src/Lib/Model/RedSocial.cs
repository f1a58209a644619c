/*
 * Social network link of a company, with icon, color, URL and view count.
 */
namespace Fenroza.Lib.Model
{
   public class RedSocial
   {
      public int     RedSocialId                      { get; set; }
      public int     EmpresaRedSocialId               { get; set; }
      public string  SourceIcono                      { get; set; }
      public string  Color                            { get; set; }
      public string  Nombre                           { get; set; }
      /// <summary>
      /// Stored as given; nothing here validates it.
      /// </summary>
      public string  Url                              { get; set; }
      public int     ContViews                        { get; set; }
      public bool    IsActiva                         { get; set; }
      //------------------------------------------------------------------
      public RedSocial()
      {
         // Defaults: no company link id (0), active, and no views counted.
         EmpresaRedSocialId   = 0;
         IsActiva             = true;
         ContViews            = 0;
      }
      //------------------------------------------------------------------
      public override string ToString()
      {
         // Controls that render the object through ToString show the network name.
         return Nombre;
      }
      //------------------------------------------------------------------
   }
}
