using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Web.Http;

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
            GetSamples(config)[mediaType.MediaType] = sample;
        }

        private static Dictionary<string, object> GetSamples(HttpConfiguration config)
        {
            return (Dictionary<string, object>)config.Properties.GetOrAdd(SamplesKey, key => new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase));
        }
    }
}
