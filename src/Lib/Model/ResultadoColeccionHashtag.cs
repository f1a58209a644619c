/*
 * Web service result carrying a list of hashtags.
 */
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
   public class ResultadoColeccionHashtag : ResultadoWebService
   {
      public List<Hashtag> Hashtags { get; set; }
      //------------------------------------------------------------------
      public ResultadoColeccionHashtag()
      {
         // Empty list by default, so a failed call still yields an iterable collection.
         Hashtags = new List<Hashtag>();
      }
      //------------------------------------------------------------------
   }
}
