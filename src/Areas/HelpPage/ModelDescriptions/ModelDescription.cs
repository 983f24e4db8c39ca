using System;

namespace ZenbeRia.Areas.HelpPage.ModelDescriptions
{
    /// <summary>
    /// Describes a type model.
    /// </summary>
    public class ModelDescription
    {
        public string Name { get; set; }

        public Type ModelType { get; set; }
    }
}
