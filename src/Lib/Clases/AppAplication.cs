/*
 * Application subclass with a public back-button hook; its answer comes from OnBackPressed, which
 * returns false unless overridden.
 */
using Xamarin.Forms;

namespace Fenroza.Lib.Clases
{
   public class AppAplication : Application
   {
      public bool HandleBackButton()
      {
         return OnBackPressed();
      }
      protected virtual bool OnBackPressed()
      {
         return false;
      }
   }
}
