/*
 * Converts objects of type T to and from XML with DataContractSerializer, either as a string or a
 * file. Each method builds its own serializer, so no state is shared between calls. ParseXml reads
 * back what ToXmlString writes.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace Solrato.Platform20.Common.XmlSerialization
{

    public class XmlSerializer<T>
    {
        public string ToXmlString(T sourceObject)
        {
            // Keeps object references by default, so an object reached through several paths is
            // written once and then referred to by id.
            return ToXmlString(sourceObject, true);
        }

        public string ToXmlString(T sourceObject, bool preserveObjectReferences)
        {
            DataContractSerializerSettings settings = new DataContractSerializerSettings { PreserveObjectReferences = preserveObjectReferences };
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), settings);
            StringBuilder builder = new StringBuilder();

            // XmlWriter over a StringBuilder writes a UTF-16 encoding declaration, since the
            // target is a .NET string.
            using (XmlWriter writer = XmlWriter.Create(builder))
            {
                serializer.WriteObject(writer, sourceObject);
                writer.Flush();
                String returnValue = builder.ToString();
                return returnValue;
            }
        }

        /// <summary>
        /// Writes the same XML as ToXmlString, as UTF-8, to the file, replacing it if it exists.
        /// </summary>
        public void ToXmlFile(T sourceObject, bool preserveObjectReferences, string fileName)
        {
            var settings = new DataContractSerializerSettings { PreserveObjectReferences = preserveObjectReferences };
            var serializer = new DataContractSerializer(typeof(T), settings);
            using (XmlWriter writer = XmlWriter.Create(fileName))
            {
                serializer.WriteObject(writer, sourceObject);
            }
        }

        public T ParseXml(String xmlValue)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xmlValue)))
            {
                // This serializer is built without settings, unlike the writers.
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));
                return (T)serializer.ReadObject(reader);
            }
        }
    }
}
