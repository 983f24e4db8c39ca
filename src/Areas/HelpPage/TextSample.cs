namespace ZenbeRia.Areas.HelpPage
{
    /// <summary>
    /// A preset text shown as the sample of a media type.
    /// </summary>
    public class TextSample
    {
        public TextSample(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
