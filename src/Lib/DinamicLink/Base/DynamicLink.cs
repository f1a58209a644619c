/*
 * Plain holder for a link Uri and its Title, Subject and Text strings.
 */
using System;
namespace Fenroza.Lib.DinamicLink.Base
{
   public class DynamicLink
   {
      public string Uri { get; set; }
      public string Title { get; set; }
      public string Subject { get; set; }
      public string Text { get; set; }
   }
}
