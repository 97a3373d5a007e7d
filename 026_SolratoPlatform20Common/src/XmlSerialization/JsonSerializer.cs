/*
 * Converts objects of type T to and from JSON with DataContractJsonSerializer, as a stream, a
 * file, a string, or the XML form of JSON. Each method creates its own serializer, so no state is
 * shared between calls. Writers and readers come in pairs: ToJsonStream/ToJsonString with the two
 * ParseJson overloads, and ToJsonAsXmlString with ParseJsonAsXml.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Solrato.Platform20.Common.XmlSerialization
{
    public class JsonSerializer<T>
    {
        public MemoryStream ToJsonStream(T sourceObject)
        {
            DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), settings);
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, sourceObject);
            // The position is rewound so the caller can read the JSON straight away. The caller
            // owns the returned stream.
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Writes the same JSON as ToJsonStream to the file, replacing it if it exists.
        /// </summary>
        public void ToJsonFile(T sourceObject, string fileName)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), new DataContractJsonSerializerSettings());
            using (var stream = File.Create(fileName))
            {
                serializer.WriteObject(stream, sourceObject);
            }
        }

        public T ParseJson(Stream jsonStream)
        {
            // Rewinding makes parsing start at the beginning no matter where the caller left the
            // stream, so the stream must be seekable.
            jsonStream.Position = 0;
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            return (T)serializer.ReadObject(jsonStream);
        }

        public string ToJsonString(T sourceObject)
        {
            DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), settings);
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, sourceObject);
            // Without the rewind, the reader would start at the end of the written data and return
            // an empty string.
            stream.Position = 0;
            StreamReader reader = new StreamReader(stream);
            return reader.ReadToEnd();
        }

        public T ParseJson(String jsonValue)
        {
            // convert string into stream
            MemoryStream stream = new MemoryStream();
            // StreamWriter writes UTF-8 by default, which DataContractJsonSerializer reads. Flush
            // is needed so the buffered text reaches the stream before it is rewound and parsed.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(jsonValue);
            writer.Flush();
            stream.Position = 0;

            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
            return (T)serializer.ReadObject(stream);
        }

        /// <summary>
        /// Writing JSON through an XmlWriter produces the serializer's XML mapping of JSON, a root
        /// element with type attributes, not JSON text; ParseJsonAsXml reads that form back.
        /// </summary>
        public string ToJsonAsXmlString(T sourceObject)
        {
            DataContractJsonSerializerSettings settings = new DataContractJsonSerializerSettings();
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T), settings);
            StringBuilder builder = new StringBuilder();
            using (XmlWriter xmlWriter = XmlWriter.Create(builder))
            {
                serializer.WriteObject(xmlWriter, sourceObject);
                xmlWriter.Flush();
                // The builder is read after Flush so that all written content has reached it.
                String returnValue = builder.ToString();
                return returnValue;
            }
        }

        public T ParseJsonAsXml(String xmlValue)
        {
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(xmlValue)))
            {
                DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(T));
                return (T)serializer.ReadObject(xmlReader);
            }
        }
    }
}
