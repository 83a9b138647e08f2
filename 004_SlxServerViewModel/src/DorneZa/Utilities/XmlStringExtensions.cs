using System.IO;
using System.Xml.Serialization;

namespace DorneZa.Utilities
{
    /// <summary>
    /// The XML reading that SimProcess's remote branch calls; SlxServer builds that file too.
    /// </summary>
    internal static class XmlStringExtensions
    {
        public static T DeSerializeFromString<T>(this string xml)
        {
            using (StringReader reader = new StringReader(xml)) {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
