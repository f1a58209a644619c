/*
 * Describes one request: a script path, query-string pairs appended to it, and either a table of
 * named values or a single object to serialize as the JSON body. WebService reads these through
 * getUrl, IsParametrosPost, GetParametrosPost and getObjetoParaSerealizar; when both a table and
 * an object are present, the table becomes the body.
 */
using System.Collections;
using System.Collections.Generic;

namespace Fenroza.Lib.WebServices.Base
{
    public class Parametro
    {
        public string NameParameter { get; set; }
        public object Valor { get; set; }
    }

    public class Service
    {
        string name_script_php;
        List<Parametro> parametros_get;
        Hashtable parametros_post;
        object objeto_para_serealizar;

        public Service(string name_script_php)
        {
            this.name_script_php = name_script_php;
            this.parametros_get = new List<Parametro>();
            this.parametros_post = new Hashtable();
            this.objeto_para_serealizar = null;
        }

        internal void AddParametroGet(string name_parameter, string valor)
        {
            var p = new Parametro();
            p.NameParameter = name_parameter;
            p.Valor = valor;
            parametros_get.Add(p);
        }

        /// <summary>
        /// Hashtable.Add throws ArgumentException on a repeated key, so each name can be added once
        /// per Service; code that sends again builds a new Service first. The JSON key order
        /// follows Hashtable enumeration, not the order of the Add calls.
        /// </summary>
        internal void AddParametroJson(string name_parameter, object valor)
        {
            var p = new Parametro();
            p.NameParameter = name_parameter;
            p.Valor = valor;
            parametros_post.Add(name_parameter, valor);
        }

        public Hashtable GetParametrosPost()
        {
            return this.parametros_post;
        }

        internal void addObjetoParaSerealizar(object objeto)
        {
            this.objeto_para_serealizar = objeto;
        }

        public object getObjetoParaSerealizar()
        {
            return this.objeto_para_serealizar;
        }

        internal string getNameScript()
        {
            return this.name_script_php;
        }

        /// <summary>
        /// Example: script "a/b.php" with get pairs x=1 and y=2 gives "a/b.php?x=1&amp;y=2";
        /// WebService puts the base URL in front.
        /// </summary>
        internal string getUrl()
        {
            return this.name_script_php + getParametrosUrl();
        }

        public bool IsParametrosPost()
        {
            if (this.parametros_post.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first pair gets "?" and later ones "&amp;"; with no pairs the result is an empty
        /// string. Values are concatenated as they are.
        /// </summary>
        internal string getParametrosUrl()
        {
            string parametros = "";
            foreach (var parameter in this.parametros_get)
            {
                if (parametros.Equals(""))
                {
                    parametros += "?";
                }
                else
                {
                    parametros += "&";
                }
                parametros += parameter.NameParameter + "=" + parameter.Valor;
            }
            return parametros;
        }
    }
}
