/*
 * Attribute that keeps a German translation string, unchanged, in Value.
 */
namespace ThisApp.Utils
{
    internal class GermanAttribute : System.Attribute
    {
        public string Value { get; set; }

        public GermanAttribute(string germanTranslation)
        {
            this.Value = germanTranslation;
        }
    }
}
