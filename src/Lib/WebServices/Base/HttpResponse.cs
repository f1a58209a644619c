/*
 * Response body as text plus its HTTP status code, as built by WebService.
 */
using System.Net;

namespace Fenroza.Lib.WebServices.Base
{
    public class HttpResponse
    {
        public string Content { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
    }
}
