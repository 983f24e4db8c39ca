using System.Net.Http.Headers;
using System.Web.Http;
using ZenbeRia.Areas.HelpPage.ModelDescriptions;
using ZenbeRia.Areas.HelpPage.Models;

namespace ZenbeRia.Areas.HelpPage
{
    /// <summary>
    /// Use this class to customize the Help Page.
    /// For example you can set a custom <see cref="System.Web.Http.Description.IDocumentationProvider"/> to supply the documentation
    /// or you can provide the samples for the requests/responses.
    /// </summary>
    public static class HelpPageConfig
    {
        /// <summary>
        /// Registers one fixed text sample for the application/bson media type. Every action
        /// offering that type then shows this text on the help page in place of binary content.
        /// </summary>
        public static void Register(HttpConfiguration config)
        {
            // Use a preset object directly as the sample for all actions that support a media
            // type, regardless of the body parameter or return type. The lines below avoid display of binary content.
            // The BsonMediaTypeFormatter (if available) is not used to serialize the TextSample object.
            config.SetSampleForMediaType(
                new TextSample("Binary JSON content. See http://bsonspec.org for details."),
                new MediaTypeHeaderValue("application/bson"));
        }
    }
}
