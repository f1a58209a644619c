/*
 * Web service result carrying the same Uri, Title, Subject and Text fields as DynamicLink.
 */
namespace Fenroza.Lib.Model
{
   public class ResultadoDynamicLink : ResultadoWebService
   {
      public string Uri       { get; set; }
      public string Title     { get; set; }
      public string Subject   { get; set; }
      public string Text      { get; set; }
   }
}
