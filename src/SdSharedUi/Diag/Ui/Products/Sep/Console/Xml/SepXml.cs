// Missing piece: reads a SEPM console XML document (a policy as the console stores it) into the
// schema class of its top-level element.
using System.IO;
using System.Xml.Serialization;

namespace Diag.Ui.Products.Sep.Console.Xml
{
    public static class SepXml
    {
        public static T GetFrom<T>(string xml) where T : class
        {
            if (string.IsNullOrEmpty(xml)) return null;

            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
