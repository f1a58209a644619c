/*
 * Menu entry that holds display data, a target Type, a Page object and an IMenuItem.
 * SourceIconosVisuales starts as an empty list, so icons can be added directly.
 */
using Fenroza.Lib.Interfaces;
using System;
using System.Collections.Generic;

namespace Fenroza.Lib.Model
{
    public class ItemMenu
    {
        public string IconAwesome { get; set; }
        public string IconAwesomeColor { get; set; }
        public string SourceIcono { get; set; }
        public string Nombre { get; set; }
        public Type TargetType { get; set; }
        public object Page { get; set; }
        public List<string> SourceIconosVisuales { get; set; }
        public IMenuItem IMenuItem { get; set; }

        public ItemMenu()
        {
            this.SourceIconosVisuales = new List<string>();
        }
    }
}
