/*
 * Fetches catalog lists from the server and returns each one as a typed list parsed from the JSON
 * reply. Each method that sends a request follows the same steps on this instance: set the
 * endpoint name, add its parameters, post, and parse only on a 200 status. Each list starts empty,
 * so a non-200 reply or JSON that fails to parse leaves that empty list as the result. The send
 * sits outside the try, so exceptions it throws reach the caller. Most methods call SendPostJson
 * synchronously, while three await SendPostJsonAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Fenroza.Lib.WebServices.Base;
using Fenroza.Lib.Model;

namespace Fenroza.Lib.WebServices
{
    public class ColeccionWebService : WebService
    {
        /// <summary>
        /// The constructor sets no endpoint; each method sets its own before posting.
        /// </summary>
        public ColeccionWebService() : base(""){

        }


        /// <summary>
        /// Obtenemos la lista de los grupos de empresas registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        internal async Task<List<EmpresaGrupo>> GetListEmpresaGruposAsync()
        {
            // This empty list is what comes back when the status is not 200 or parsing throws.
            List<EmpresaGrupo> lista = new List<EmpresaGrupo>();
            
            SetNameService("coleccion/empresaGrupos.php");
            // EmpresaId comes from the base class rather than a parameter, unlike
            // GetListSucursales and GetListLineas, which take the company id as an argument.
            AddParametroJson("EmpresaId", EmpresaId);
            // Awaited outside the try, so a failing send throws to the caller instead of returning
            // the empty list.
            await SendPostJsonAsync();
            if (StatusCodeIs200())
            {
                try
                {
                    // Parse errors are swallowed here, leaving the empty list created above.
                    lista = JsonConvert.DeserializeObject<List<EmpresaGrupo>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }
            return lista;
        }
        /// <summary>
        /// Synchronous twin of GetListEmpresaGruposAsync: same endpoint and the same EmpresaId
        /// parameter, but it calls SendPostJson instead of awaiting.
        /// </summary>
        internal List<EmpresaGrupo> GetListEmpresaGrupos()
        {
            List<EmpresaGrupo> lista = new List<EmpresaGrupo>();
            SetNameService("coleccion/empresaGrupos.php");
            AddParametroJson("EmpresaId", EmpresaId);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<EmpresaGrupo>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }
            return lista;
        }
        internal List<PaisEstado> GetListEstadosDelPais(object paisId)
        {
            List<PaisEstado> lista = new List<PaisEstado>();
            return lista;
        }

        /// <summary>
        /// Obtenemos la lista de los estados del pais registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        public List<PaisEstado> GetListEstadosDelPais(int pais_id)
        {
            // An int argument binds to this overload rather than the one taking object, because
            // int to int is a closer match than boxing to object.
            List<PaisEstado> lista = new List<PaisEstado>();

            SetNameService("coleccion/estadosDelPais.php");
            // PaisId is sent as the raw int, so the country decides which states come back.
            AddParametroJson("PaisId", pais_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    // Parsed only on a 200 status; a parse exception keeps the empty list.
                    lista = JsonConvert.DeserializeObject<List<PaisEstado>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }
        /// <summary>
        /// Same pattern as the states lookup, with PaisId as the only parameter, against the IVA
        /// types endpoint.
        /// </summary>
        internal List<TipoIva> GetListTiposDeIva(int pais_id)
        {
            List<TipoIva> lista = new List<TipoIva>();
            SetNameService("coleccion/tiposDeIva.php");
            AddParametroJson("PaisId", pais_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoIva>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }
        /// <summary>
        /// Only PaisId is sent to the filter endpoint, so the country is the only filter this
        /// method supplies.
        /// </summary>
        internal List<EntidadBancaria> GetListEntidadesBancariasPorPais(int pais_id)
        {
            List<EntidadBancaria> lista = new List<EntidadBancaria>();

            SetNameService("coleccion/entidadesBancariasPorFiltro.php");
            AddParametroJson("PaisId", pais_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<EntidadBancaria>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }
            return lista;
        }
        /// <summary>
        /// Both ids are sent, the company id first and then the line id, so the result depends on
        /// the pair.
        /// </summary>
        internal List<SubLinea> GetListSubLineas(int empresa_id, int linea_id)
        {
            List<SubLinea> lista = new List<SubLinea>();

            SetNameService("coleccion/subLineas.php");
            AddParametroJson("EmpresaId", empresa_id);
            AddParametroJson("LineaId", linea_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<SubLinea>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }
        /// <summary>
        /// Takes the company id as a parameter instead of reading the base class EmpresaId.
        /// </summary>
        internal List<Sucursal> GetListSucursales(int empresa_id)
        {
            List<Sucursal> lista = new List<Sucursal>();

            SetNameService("coleccion/sucursales.php");
            AddParametroJson("EmpresaId", empresa_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<Sucursal>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }
        /// <summary>
        /// Same shape as GetListSucursales: an explicit empresa_id sent as EmpresaId.
        /// </summary>
        internal List<Linea> GetListLineas(int empresa_id)
        {
            List<Linea> lista = new List<Linea>();

            SetNameService("coleccion/lineas.php");
            AddParametroJson("EmpresaId", empresa_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<Linea>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Posts without adding any parameter of its own.
        /// </summary>
        internal List<RedSocial> GetListRedesSociales()
        {
            List<RedSocial> lista = new List<RedSocial>();

            SetNameService("coleccion/redesSociales.php");
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<RedSocial>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }
            return lista;
        }


        /// <summary>
        /// Obtenemos la lista de los tipos de empresas registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        public async Task<List<TipoDeEmpresa>> GetListTiposDeEmpresasAsync(bool is_con_empresas_registradas = false, string RegistroEnCero = "")
        {
            // With the defaults, IsConEmpresasRegistradas goes out as false and RegistroEnCero as
            // an empty string; both keys are sent on every call.
            List<TipoDeEmpresa> lista = new List<TipoDeEmpresa>();

            SetNameService("coleccion/tiposDeEmpresas.php");
            AddParametroJson("IsConEmpresasRegistradas", is_con_empresas_registradas);
            AddParametroJson("RegistroEnCero", RegistroEnCero); 
            await SendPostJsonAsync();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoDeEmpresa>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Obtenemos la lista de los tipos de empresas registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        public List<TipoDeEmpresa> GetListTiposDeEmpresas(bool is_con_empresas_registradas = false, string RegistroEnCero = "")
        {
            // Synchronous twin of GetListTiposDeEmpresasAsync with the same endpoint, parameters
            // and defaults.
            List<TipoDeEmpresa> lista = new List<TipoDeEmpresa>();

            SetNameService("coleccion/tiposDeEmpresas.php");
            AddParametroJson("IsConEmpresasRegistradas", is_con_empresas_registradas);
            AddParametroJson("RegistroEnCero", RegistroEnCero);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoDeEmpresa>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        internal List<Aplicacion> GetListAplicaciones()
        {
            List<Aplicacion> lista = new List<Aplicacion>();

            SetNameService("coleccion/aplicaciones.php");

            // Like GetListEmpresaGrupos, this reads EmpresaId from the base class rather than from
            // an argument.
            AddParametroJson("EmpresaId", EmpresaId);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<Aplicacion>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Obtenemos la lista de los tipos de monedas registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        internal List<TipoMoneda> GetListTiposDeMonedas()
        {
            List<TipoMoneda> lista = new List<TipoMoneda>();

            // No parameters are added, the same as in GetListPaises and GetListTiposDeGeneros.
            SetNameService("coleccion/tiposDeMonedas.php");
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoMoneda>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Obtenemos la lista de los paises registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        internal List<Pais> GetListPaises()
        {
            List<Pais> lista = new List<Pais>();
            SetNameService("coleccion/paises.php");
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<Pais>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Obtenemos la lista de los tipos de personas registrados en nuestro sistema
        /// </summary>
        /// <returns></returns>
        internal List<TipoPersona> GetListTiposDePersonas(int pais_id)
        {
            // Person types are requested per country, with PaisId as the only parameter.
            List<TipoPersona> lista = new List<TipoPersona>();

            SetNameService("coleccion/tiposDePersonas.php");
            AddParametroJson("PaisId", pais_id);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoPersona>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Obtenemos la lista de localidades del estado del pais de la base de datos
        /// </summary>
        /// <param name="PaisEstadoId">Id de la tabla PaisEstado</param>
        /// <returns></returns>
        internal List<PaisEstadoLocalidad> GetListLocalidadesDelEstadoDelPais(int PaisEstadoId)
        {
            List<PaisEstadoLocalidad> lista = new List<PaisEstadoLocalidad>();

            SetNameService("coleccion/localidadesDelEstadoDelPais.php");
            // The key sent matches the parameter name, PaisEstadoId, so the localities depend on
            // that state id.
            AddParametroJson("PaisEstadoId", PaisEstadoId);
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<PaisEstadoLocalidad>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        internal List<TipoGenero> GetListTiposDeGeneros()
        {
            // Posts with no parameters, like the currency and country lookups.
            List<TipoGenero> lista = new List<TipoGenero>();
            SetNameService("coleccion/tiposDeGeneros.php");
            SendPostJson();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoGenero>>(GetHttpRespuesta().Content);

                }
                catch (Exception) { }
            }
            return lista;
        }

        /// <summary>
        /// Awaits the send like GetListEmpresaGruposAsync, although its name carries no Async
        /// suffix.
        /// </summary>
        internal async Task<List<TipoDeReclamoOrSugerencia>> GetListTiposDeRelcamosOrSugerencias()
        {
            List<TipoDeReclamoOrSugerencia> lista = new List<TipoDeReclamoOrSugerencia>();

            SetNameService("coleccion/tiposDeReclamosOrSugerencias.php");
            await SendPostJsonAsync();
            if (StatusCodeIs200())
            {
                try
                {
                    lista = JsonConvert.DeserializeObject<List<TipoDeReclamoOrSugerencia>>(GetHttpRespuesta().Content);
                }
                catch (Exception) { }
            }

            // Empty when the status is not 200 or parsing failed.
            return lista;
        }

    }
}
