/*
 * Deserializes an XML string to T with a new XmlSerializer; the root element must match T's XML
 * name.
 */
using System.IO;
using System.Xml.Serialization;

namespace Fenlalio.CommonLibrary.EntitiesBase.Helpers
{
    public static class BaseEntityDeserializer
    {
        public static T DeserializeFromXml<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }
    }
}
