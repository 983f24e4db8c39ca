/*
 * Serves the help pages from the API explorer of the global Web API configuration. The index lists
 * every API description, and the detail page shows the model built for one friendly id.
 */
using System.Web.Http;
using System.Web.Mvc;
using ZenbeRia.Areas.HelpPage.Models;

namespace ZenbeRia.Areas.HelpPage.Controllers
{
    /// <summary>
    /// The controller that serves the help page of the Web API.
    /// </summary>
    public class HelpController : Controller
    {
        public HttpConfiguration Configuration { get; private set; } = GlobalConfiguration.Configuration;

        public ActionResult Index()
        {
            return View("Index", Configuration.Services.GetApiExplorer().ApiDescriptions);
        }

        public ActionResult Api(string apiId)
        {
            HelpPageApiModel apiModel = Configuration.GetHelpPageApiModel(apiId);
            // An id that matches no API description, such as GET-api-Nothing, gives 404.
            if (apiModel == null)
            {
                return HttpNotFound();
            }

            return View("Api", apiModel);
        }
    }
}
