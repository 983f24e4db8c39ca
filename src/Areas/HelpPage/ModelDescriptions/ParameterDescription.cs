namespace ZenbeRia.Areas.HelpPage.ModelDescriptions
{
    /// <summary>
    /// Describes a parameter, or a sample under the name of its media type.
    /// </summary>
    public class ParameterDescription
    {
        public string Name { get; set; }

        public string Documentation { get; set; }

        public ModelDescription TypeDescription { get; set; }
    }
}
