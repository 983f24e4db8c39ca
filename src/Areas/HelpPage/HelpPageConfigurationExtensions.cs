/*
 * Builds the help page model of one API action from the Web API explorer and adds request and
 * response samples to it. GetHelpPageApiModel finds the description and splits its parameters into
 * the body model and URI parameters. It then calls AddSamples once for the request formatters and
 * once for the response formatters. Samples come first from a dictionary held in the
 * configuration's Properties, which SetSampleForMediaType fills and every model built from that
 * configuration shares. Otherwise Write serializes a new instance of the type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;
using ZenbeRia.Areas.HelpPage.ModelDescriptions;
using ZenbeRia.Areas.HelpPage.Models;

namespace ZenbeRia.Areas.HelpPage
{
    public static class HelpPageConfigurationExtensions
    {
        private const string SamplesKey = "ZenbeRia.HelpPage.SamplesByMediaType";

        /// <summary>
        /// Sets the sample shown for every action that supports the media type.
        /// </summary>
        public static void SetSampleForMediaType(this HttpConfiguration config, object sample, MediaTypeHeaderValue mediaType)
        {
            // Replaces any sample set before for the same media type. The key is the bare media
            // type, such as application/json, without parameters like charset.
            GetSamples(config)[mediaType.MediaType] = sample;
        }

        /// <summary>
        /// Builds the <see cref="HelpPageApiModel"/> of the API whose friendly id is <paramref name="apiDescriptionId"/>, or null when none is.
        /// </summary>
        public static HelpPageApiModel GetHelpPageApiModel(this HttpConfiguration config, string apiDescriptionId)
        {
            // Ids compare without case, so POST-api-MemberInfo and post-api-memberinfo find the
            // same action, and the first match wins.
            ApiDescription description = config.Services.GetApiExplorer().ApiDescriptions
                .FirstOrDefault(api => string.Equals(api.GetFriendlyId(), apiDescriptionId, StringComparison.OrdinalIgnoreCase));
            if (description == null)
            {
                return null;
            }

            HelpPageApiModel model = new HelpPageApiModel { ApiDescription = description };
            foreach (ApiParameterDescription parameter in description.ParameterDescriptions)
            {
                ModelDescription type = Describe(parameter.ParameterDescriptor.ParameterType);
                // Only one body model is kept: if several parameters come from the body, the last
                // one's type and documentation remain.
                if (parameter.Source == ApiParameterSource.FromBody)
                {
                    model.RequestDocumentation = parameter.Documentation;
                    model.RequestModelDescription = type;
                }
                else
                {
                    model.UriParameters.Add(new ParameterDescription { Name = parameter.Name, Documentation = parameter.Documentation, TypeDescription = type });
                }
            }

            // With no body parameter the type is null, so request samples can come only from the
            // configured dictionary.
            AddSamples(config, model, description.SupportedRequestBodyFormatters, model.RequestModelDescription?.ModelType, model.SampleRequests);
            ResponseDescription response = description.ResponseDescription;
            AddSamples(config, model, description.SupportedResponseFormatters, response.ResponseType ?? response.DeclaredType, model.SampleResponses);
            return model;
        }

        private static ModelDescription Describe(Type type)
        {
            // Generic types drop the arity suffix and list their arguments, so Dictionary<String,
            // Int32> becomes "Dictionary of String, Int32".
            string name = type.IsGenericType
                ? type.Name.Split('`')[0] + " of " + string.Join(", ", type.GetGenericArguments().Select(argument => argument.Name))
                : type.Name;
            return new ModelDescription { Name = name, ModelType = type };
        }

        /// <summary>
        /// Adds a sample for each media type of the formatters: the one set for the media type, else what
        /// the formatter writes for a new instance of <paramref name="type"/> where one can be made.
        /// </summary>
        private static void AddSamples(HttpConfiguration config, HelpPageApiModel model, IEnumerable<MediaTypeFormatter> formatters, Type type, Collection<ParameterDescription> samples)
        {
            foreach (MediaTypeFormatter formatter in formatters)
            {
                foreach (MediaTypeHeaderValue mediaType in formatter.SupportedMediaTypes)
                {
                    object sample;
                    // Formatters can share a media type, and the first one to add a sample for it
                    // keeps the entry.
                    if (samples.Any(s => s.Name == mediaType.MediaType))
                    {
                        continue;
                    }

                    // A configured sample wins over serialization and is used even when the type
                    // is null or abstract.
                    if (!GetSamples(config).TryGetValue(mediaType.MediaType, out sample))
                    {
                        // Write relies on Activator.CreateInstance, so a missing type, an abstract
                        // type or a type without a public parameterless constructor gets no
                        // generated sample.
                        if (type == null || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                        {
                            continue;
                        }

                        try
                        {
                            sample = Write(formatter, type, mediaType);
                        }
                        catch (Exception ex)
                        {
                            // A failing formatter does not stop the page: its message goes to
                            // ErrorMessages and the next media type is tried.
                            model.ErrorMessages.Add(string.Format("No sample of {0} for {1} from {2}: {3}", Describe(type).Name, mediaType.MediaType, formatter.GetType().Name, ex.Message));
                            continue;
                        }
                    }

                    // ToString gives a TextSample's text and leaves a generated string unchanged.
                    samples.Add(new ParameterDescription { Name = mediaType.MediaType, Documentation = sample.ToString() });
                }
            }
        }

        private static string Write(MediaTypeFormatter formatter, Type type, MediaTypeHeaderValue mediaType)
        {
            using (MemoryStream stream = new MemoryStream())
            using (HttpContent content = new StringContent(string.Empty))
            {
                // The content only carries the Content-Type header handed to the formatter; its
                // own body is not used.
                content.Headers.ContentType = mediaType;
                formatter.WriteToStreamAsync(type, Activator.CreateInstance(type), stream, content, null).GetAwaiter().GetResult();
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static Dictionary<string, object> GetSamples(HttpConfiguration config)
        {
            // GetOrAdd creates the dictionary on first use with a case-insensitive comparer, so
            // application/JSON and application/json share one entry.
            return (Dictionary<string, object>)config.Properties.GetOrAdd(SamplesKey, key => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }
    }
}
