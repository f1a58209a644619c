/*
 * Loads the permission list once and keeps it in a static cache for every instance.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Model;
using Fenroza.Lib.WebServices.Base;
using System;
using System.Collections.Generic;

namespace Fenroza.Lib.WebServices
{
    public class PermisosWebService : WebService
    {
        public List<Permiso> Listado()
        {
            // Refilled only while null or empty, so an empty server list means a new request on
            // each call.
            if (_Listado == null || _Listado.Count == 0)
            {
                try
                {
                    SetNameService("coleccion/permisos.php");
                    // Blocking send. On failure the response is null and reading Content throws;
                    // the catch absorbs this and the cache stays as it was.
                    SendPostJson();
                    _Listado = JsonConvert.DeserializeObject<List<Permiso>>(
                                GetHttpRespuesta().Content);
                }
                catch (Exception e)
                {

                }
            }
            if( _Listado == null ) {
                return new List<Permiso>();
            }
            // Returns the shared cached list itself, so a change made by one caller is seen by
            // later callers.
            return _Listado;
        }

        private static List<Permiso> _Listado = null;

        public PermisosWebService() : base()
        {
            
        }
    }
}
