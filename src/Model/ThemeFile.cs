using System.Xml.Linq;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// The theme XML entry of a .thm archive.
    /// </summary>
    public class ThemeFile
    {
        public string Name { get; set; }
        public XDocument Document { get; set; }
    }
}
