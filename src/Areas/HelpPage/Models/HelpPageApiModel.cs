using System.Collections.ObjectModel;
using System.Net.Http;
using System.Web.Http.Description;
using ZenbeRia.Areas.HelpPage.ModelDescriptions;

namespace ZenbeRia.Areas.HelpPage.Models
{
    /// <summary>
    /// The model that represents an API displayed on the help page.
    /// </summary>
    public class HelpPageApiModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpPageApiModel"/> class.
        /// </summary>
        public HelpPageApiModel()
        {
            // Every collection is created here and has a private setter. Callers can add items but
            // never receive null or replace the instance.
            UriParameters = new Collection<ParameterDescription>();
            // Sample requests and responses reuse ParameterDescription as their element type.
            SampleRequests = new Collection<ParameterDescription>();
            SampleResponses = new Collection<ParameterDescription>();
            // Starts empty. An empty collection means no error was recorded while the model was
            // built.
            ErrorMessages = new Collection<string>();
        }

        /// <summary>
        /// Gets or sets the <see cref="ApiDescription"/> that describes the API.
        /// </summary>
        public ApiDescription ApiDescription { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ParameterDescription"/> collection that describes the URI parameters for the API.
        /// </summary>
        public Collection<ParameterDescription> UriParameters { get; private set; }

        /// <summary>
        /// Gets or sets the documentation for the request.
        /// </summary>
        public string RequestDocumentation { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ModelDescription"/> that describes the request body.
        /// </summary>
        public ModelDescription RequestModelDescription { get; set; }

        /// <summary>
        /// Gets the sample requests associated with the API.
        /// </summary>
        public Collection<ParameterDescription> SampleRequests { get; private set; }

        /// <summary>
        /// Gets the sample responses associated with the API.
        /// </summary>
        public Collection<ParameterDescription> SampleResponses { get; private set; }

        /// <summary>
        /// Gets the error messages associated with this model.
        /// </summary>
        public Collection<string> ErrorMessages { get; private set; }
    }
}
