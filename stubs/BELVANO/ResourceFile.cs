// Stand-in for BELVANO.WISHC.ResourceFile, the maker's outside library (not the real one).
// Reads the text of a key from the .resx file ClassKey.Culture.resx (else ClassKey.resx) in ResourceDir.
using System.IO;
using System.Xml;

namespace BELVANO.WISHC
{
    public class ResourceFile
    {
        public string ClassKey { get; set; }
        public string ResourceDir { get; set; }
        public string Culture { get; set; }

        public string ControlText(string key)
        {
            string path = Path.Combine(ResourceDir, ClassKey + "." + Culture + ".resx");
            if (!File.Exists(path))
            {
                path = Path.Combine(ResourceDir, ClassKey + ".resx");
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            foreach (XmlElement data in doc.DocumentElement.SelectNodes("data"))
            {
                if (data.GetAttribute("name") == key)
                {
                    XmlNode value = data.SelectSingleNode("value");
                    return value == null ? "" : value.InnerText;
                }
            }
            return "";
        }
    }
}
