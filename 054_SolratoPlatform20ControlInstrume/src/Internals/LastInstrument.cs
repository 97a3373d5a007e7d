/*
 * XML-serializable record of an instrument id and type, written to and read from a file.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Solrato.Platform20.Common.Logging;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    public class LastInstrument
    {
        public string InstrumentId { get; set; }

        public string InstrumentType { get; set; }

        /// <summary>
        /// Makes up to five write attempts, sleeping 0.3 seconds after each failure, including the
        /// last. Only failures on the fourth and fifth attempts are logged. If all five fail, the
        /// method returns without throwing.
        /// </summary>
        public void ToFile(string fileName)
        {
            var settings = new XmlWriterSettings {Indent = true};
            var serializer = new XmlSerializer(GetType());
            for (int i = 0; i < 5; i++)
            {
                try
                {
                    using (var writer = XmlWriter.Create(fileName, settings))
                    {
                        serializer.Serialize(writer, this);
                    }
                }
                catch (Exception ex)
                {
                    if (i > 2)
                    {
                        LogManager.GetLogger(this).Error(ex);
                    }
                    Thread.Sleep(TimeSpan.FromSeconds(0.3));
                    continue;
                }
                break;
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public static LastInstrument FromFile(string fileName)
        {
            // A missing file, or any read or deserialization error, which is logged, yields a new
            // instance whose properties are null instead of an exception.
            if (!File.Exists(fileName))
            {
                return new LastInstrument();
            }
            try
            {
                var serializer = new XmlSerializer(typeof (LastInstrument));
                using (var reader = XmlReader.Create(fileName))
                {
                    return (LastInstrument) serializer.Deserialize(reader);
                }
            }
            catch (Exception ex)
            {
                LogManager.GetLogger(typeof (LastInstrument)).Error(ex);
                return new LastInstrument();
            }
        }
    }
}
