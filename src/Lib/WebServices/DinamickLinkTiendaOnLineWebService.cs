/*
 * Declares a web service subclass with no endpoint, parameters or members of its own.
 */
using Fenroza.Lib.WebServices.Base;
namespace Fenroza.Lib.WebServices
{
    public class DinamickLinkTiendaOnLineWebService : WebService
    {
        public DinamickLinkTiendaOnLineWebService() : base("")
        {

        }
    }
}
