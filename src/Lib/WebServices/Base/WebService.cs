/*
 * Sends JSON POST requests to server scripts and keeps the last response for inspection. A
 * subclass or caller names the script (constructor or SetNameService), adds body values, calls
 * SendPostJson or SendPostJsonAsync, then checks StatusCodeIs200 and reads
 * GetHttpRespuesta().Content. Each instance holds one Service and the last HttpResponse; errors
 * while sending are caught and leave the response null, which GetStatus reports as 0. Static
 * members hold process-wide settings that every instance reads: the base URL, company ids and the
 * current company.
 */
using Newtonsoft.Json;
using Fenroza.Lib.Clases;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace Fenroza.Lib.WebServices.Base
{
    public class WebService
    {
        public static string CLAVE_API { get; set; }

        /// <summary>
        /// Shared by all instances; subclasses copy its value into the body when they are
        /// constructed, so a later change affects only services built afterwards.
        /// </summary>
        public static int EmpresaGrupoId = 0;
        public static bool IsMultiEmpresas = true;
        public static Fenroza.Lib.Model.Empresa Empresa;
        public Boolean IsErrorConexion;

        /// <summary>
        /// Static like EmpresaGrupoId; the Vendedor services read it in their constructors and send
        /// it as a string.
        /// </summary>
        public static int EmpresaId = 0;

        /// <summary>
        /// Default root placed before every script path; getUrlBase swaps in the session's own URL
        /// for a logged-in non-guest user, while IsSinConexion always uses this value.
        /// </summary>
        public static string url_base = "https://tienda.example/apirest/versiones/1520200412/servicios/";
        public static string API_VERSION = "1520200412"; 
        public static string AppInstallId { get; set; }
        public static string DeepLink { get; set; }

        private Service service;
        private HttpResponse httpRespuesta;

        /// <summary>
        /// With no name the Service stays null, so SetNameService must run before AddParametroJson
        /// or any send; the URL is built before the send's try block, so a null Service throws out
        /// of the send method.
        /// </summary>
        public WebService(string file_servicio = "")
        {
            service = null;
            if (!string.IsNullOrEmpty(file_servicio))
            {
                service = new Service(file_servicio);
            }
            this.IsErrorConexion = false;
        }

        public WebService(Service service)
        {
            this.service = service;
            this.IsErrorConexion = false;
        }

        /// <summary>
        /// Replaces any earlier Service and its parameters; AddParametroJson writes into whichever
        /// Service is current, so this call must come first.
        /// </summary>
        public void SetNameService(string file_servicio)
        {
            service = new Service(file_servicio);
            this.IsErrorConexion = false;
        }

        public HttpResponse GetHttpRespuesta()
        {
            return this.httpRespuesta;
        }

        /// <summary>
        /// Reads stream.Length bytes, so the stream must report its length; disposing the
        /// BinaryReader also closes the stream.
        /// </summary>
        public static object GetBinario(Stream stream)
        {
            byte[] myBinary;
            using (var br = new BinaryReader(stream))
            {
                myBinary = br.ReadBytes((int)stream.Length);
            }
            return myBinary;
        }


        public int GetStatus()
        {
            try
            {
                if (this.httpRespuesta != null)
                {
                    var httpCode = httpRespuesta.HttpStatusCode;
                    // For the int-backed HttpStatusCode enum the hash code equals the numeric
                    // status, e.g. OK gives 200.
                    return httpCode.GetHashCode();
                }
            } catch (Exception e)
            {

            }
            // 0 means there is no response: nothing has been sent yet, or the last send failed.
            return 0;
        }

        public Boolean StatusCodeIs200()
        {
            if (GetStatus() == 200)
            {
                return true;
            }
            return false;
        }

        public async System.Threading.Tasks.Task SendPostJsonAsync()
        {
            this.httpRespuesta = await SendPostJsonAsync(service);
        }

        /// <summary>
        /// Returns null when there is no response or when the content does not parse into the given
        /// type, since both exceptions are caught.
        /// </summary>
        internal object DeserializeJson(Type type)
        {
            try
            {
                return JsonConvert.DeserializeObject(this.httpRespuesta.Content, type);
            }
            catch (Exception e)
            {
                return null;
            }
        }

        internal void AddParametroJson(string key, object value)
        {
            service.AddParametroJson(key, value);
        }


        /// <summary>
        /// Reads the whole body as text, so the returned object holds no open stream once the
        /// caller's using block disposes the response.
        /// </summary>
        private static HttpResponse BuildResponse(HttpWebResponse httpResponse)
        {
            using (StreamReader streamReader = new StreamReader(httpResponse.GetResponseStream()))
            {
                var content = streamReader.ReadToEnd();
                var response = new HttpResponse
                {
                    Content = content,
                    HttpStatusCode = httpResponse.StatusCode
                };
                return response;
            }
        }

        /// <summary>
        /// Blocking send of this instance's Service; read the outcome through GetStatus and
        /// GetHttpRespuesta.
        /// </summary>
        public void SendPostJson()
        {
            this.httpRespuesta = SendPostJson(service);
        }

        /// <summary>
        /// Builds the URL from getUrlBase plus the script and query string, then picks the body:
        /// the serialized table when it has entries, otherwise the serialized object. Example: a
        /// Service holding only an object posts that object alone, with no client information; a
        /// Service with neither gets the client entry and posts the table.
        /// </summary>
        public HttpResponse SendPostJson(Service service)
        {
            var url_webService = this.getUrlBase() + service.getUrl();
            WebRequest request = WebRequest.Create(url_webService);
            request.ContentType = "application/json";
            request.Method = "POST";
            string parametroSerializado = "";
            // This is added to the argument Service when a parameter table is sent. A second send
            // on the same Service keeps the entry already present.
            if ((service.getObjetoParaSerealizar() == null || service.IsParametrosPost())
                && !service.GetParametrosPost().ContainsKey("InformacionClienteApi"))
            {
                service.AddParametroJson("InformacionClienteApi", new InformacionClienteApi());
            }
            if (service.getObjetoParaSerealizar() != null)
            {
                parametroSerializado = JsonConvert.SerializeObject(service.getObjetoParaSerealizar());
            }
            // Runs after the object branch, so when both are present the table replaces the object
            // in the body.
            if (service.IsParametrosPost())
            {
                parametroSerializado = JsonConvert.SerializeObject(service.GetParametrosPost());
            }
            try
            {
                if (!string.IsNullOrEmpty(parametroSerializado))
                {
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(parametroSerializado);
                    Stream dataStream = request.GetRequestStream();
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    dataStream.Close();
                }
                // HttpWebRequest raises WebException for error statuses such as 404 or 500, so
                // those land in the catch and GetStatus reports 0 rather than the server's code.
                using (var response = request.GetResponse() as System.Net.HttpWebResponse)
                {
                    this.httpRespuesta = BuildResponse(response);
                    return this.httpRespuesta;
                }
            }
            catch (Exception e)
            {
                // Clearing the field keeps a response from an earlier send from being read as the
                // result of this one.
                this.httpRespuesta = null;
                return null;
            }
        }

        /// <summary>
        /// Async form of SendPostJson. A failure sets httpRespuesta to null and returns null
        /// instead of throwing.
        /// </summary>
        public async Task<HttpResponse> SendPostJsonAsync(Service service)
        {
            var url_webService = this.getUrlBase() + service.getUrl();
            WebRequest request = WebRequest.Create(url_webService);
            request.ContentType = "application/json";
            request.Method = "POST";
            string parametroSerializado = "";
            // The client information is added to every request that sends a parameter table. An
            // entry already present from an earlier send is kept.
            if ((service.getObjetoParaSerealizar() == null || service.IsParametrosPost())
                && !service.GetParametrosPost().ContainsKey("InformacionClienteApi"))
            {
                service.AddParametroJson("InformacionClienteApi", new InformacionClienteApi());
            }
            if (service.getObjetoParaSerealizar() != null)
            {
                parametroSerializado = JsonConvert.SerializeObject(service.getObjetoParaSerealizar());
            }
            if( service.IsParametrosPost() ) {
                parametroSerializado = JsonConvert.SerializeObject(service.GetParametrosPost());
            }
            try
            {
                if (!string.IsNullOrEmpty(parametroSerializado))
                {
                    byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(parametroSerializado);
                    // Same body choice and response handling as SendPostJson, with the stream and
                    // the response awaited instead of blocking; error statuses again end in the
                    // catch.
                    var dataStream = await request.GetRequestStreamAsync();
                    await dataStream.WriteAsync(byteArray, 0, byteArray.Length);
                    dataStream.Close();
                }
                using (var response = await request.GetResponseAsync() as System.Net.HttpWebResponse)
                {
                    this.httpRespuesta = BuildResponse(response);
                    return this.httpRespuesta;
                }
            }
            catch (Exception e)
            {
                this.httpRespuesta = null;
                return null;
            }
        }

        /// <summary>
        /// Example: a logged-in non-guest user with a non-empty UrlApiRestService sends to that
        /// root plus the script path; no session, a guest or an empty value fall back to url_base.
        /// </summary>
        private string getUrlBase() {
            var url = url_base;
            if( UserSesion.userSesion != null && !UserSesion.userSesion.IsInvitado 
                    && !string.IsNullOrEmpty( UserSesion.userSesion.UrlApiRestService ) ) {
                url = UserSesion.userSesion.UrlApiRestService;
            }
            return url;
        }

        /// <summary>
        /// Returns true when the check script under url_base opens and false when opening it
        /// throws; the body is never read.
        /// </summary>
        public static Boolean IsSinConexion()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead(WebService.url_base + "verificador/isConexion.php"))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static async Task<bool> IsSinConexionAsync()
        {
            WebService webService = new WebService("verificador/isConexion.php");
            await webService.SendPostJsonAsync();
            // Returns false only for a 200 response whose body is exactly "true". A failed send
            // leaves status 0, and the && stops before Content is read, so the result is true.
            // This form goes through getUrlBase and posts client information.
            if( webService.StatusCodeIs200() && webService.GetHttpRespuesta().Content.Equals("true")) {
                return false;
            }
            return true;
        }

        public static string SimboloMostrarPrecioMoneda
        {
            get
            {
                // Empty string until the static Empresa is set.
                if( Empresa != null ) {
                    return Empresa.MostrarPrecioTipoMonedaSimbolo;
                }
                return "";
            }
        }
    }
}
