/*
 * A menu item whose action opens Url with Device.OpenUri and reports true.
 */
using Fenroza.Lib.Interfaces;
using System;
using Xamarin.Forms;

namespace Fenroza.Lib.Clases
{
    public class ItemMenuLink:AItemMenu
    {
        public string Url { get; set; }
        public override bool EjecutarAccion()
        {
            // The Uri constructor throws when Url is null or not absolute.
            Device.OpenUri(new Uri(Url));
            return true;
        }
    }
}
