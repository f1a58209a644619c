/*
 * Abstract menu entry: subclasses supply EjecutarAccion, and the base carries the title, two icon
 * choices, a target type or page object, and whether the entry is pushed modally.
 */
using System;

namespace Fenroza.Lib.Interfaces
{
   public abstract class AItemMenu
   {
      public string Title           { get; set; }
      public string IconAwesome     { get; set; }
      public string IconSource      { get; set; }
      public Type TargetType        { get; set; }
      public object Page            { get; set; }
      public bool IsPushModal       { get; set; }
      //------------------------------------------------------------------
      public AItemMenu()
      {
         // Entries are pushed non-modally unless a subclass or caller sets this to true.
         IsPushModal = false;
      }
      //------------------------------------------------------------------
      public abstract bool EjecutarAccion();
      //------------------------------------------------------------------
   }
}
