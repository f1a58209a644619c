/*
 * Splits a deep-link string into query parameters when the object is built, then answers lookups
 * for fixed keys. A lookup returns the text after the first '=' of the first parameter that
 * contains "key=", or an empty string when none matches or parsing failed.
 */
using System;
using System.Collections.Generic;

namespace Fenroza.Lib.Clases
{
    public class EnlaceProfundo
    {
        string deepLink;
        List<string> Parametros;

        public EnlaceProfundo(string deepLink)
        {
            this.deepLink = deepLink;
            Parametros = new List<string>();
            DesglosarParametros();
        }

        private void DesglosarParametros()
        {

            try
            {
                string[] splitDeep_Link = deepLink.Split('?')[1].Split('&');
                foreach (string Parametro in splitDeep_Link)
                {
                    Parametros.Add(Parametro);
                }
            }
            catch (Exception)
            {

            }
        }

        internal string GetValueActionName()
        {
            return getValue("acctionName");
        }

        private string getValue(string nameParametro)
        {

            try
            {
                foreach (var Parametro in Parametros)
                {
                    // Contains, not StartsWith, so "xempresaId=9" also matches the key
                    // "empresaId".
                    if (Parametro.Contains(nameParametro + "="))
                    {
                        // For "a=b=c" this returns "b", and for "a=" it returns "".
                        return Parametro.Split('=')[1];
                    }
                }
            }
            catch (Exception)
            {

            }
            return "";
        }

        public string GetValueEmpresaId()
        {
            return getValue("empresaId");
        }

        public string GetValueProductoCodigo()
        {
            return getValue("productoCodigo");
        }
    }
}
