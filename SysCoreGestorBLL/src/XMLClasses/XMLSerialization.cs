using System;
using System.Xml;
using System.Xml.Serialization;

namespace Sys.CoreGestor.XMLClasses
{
    /// <summary>Turns an object (a drawing model) into XML and back, with the XmlSerializer.</summary>
    public static class XMLSerialization
    {
        /// <summary>The object as the root element of a new XML document.</summary>
        public static XmlNode SerializateClassToMemory(object value)
        {
            XmlDocument document = new XmlDocument();
            using (XmlWriter writer = document.CreateNavigator().AppendChild())
            {
                new XmlSerializer(value.GetType()).Serialize(writer, value);
            }
            return document.DocumentElement;
        }

        public static object DeSerializateClassFromXml(Type type, XmlElement element)
        {
            using (XmlNodeReader reader = new XmlNodeReader(element))
            {
                return new XmlSerializer(type).Deserialize(reader);
            }
        }
    }
}
