/*
 * Checks a settings XML file against the schema that Settings.Default writes out. Validate saves
 * that schema to a temporary .xsd file and reads it as UTF-16. It then streams the document
 * through a schema-validating reader. Messages from both steps go into a shared list that is
 * cleared at the start of each call.
 */
using Solrato.InstrumentCommunication;
using Solrato.InstrumentCommunication.Deployment;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Solrato.InstrumentTerminal
{
    internal class SettingsXmlValidator
    {
        private List<string> _errors = new List<string>();

        public List<string> Errors
        {
            get
            {
                return _errors;
            }
        }

        /// <summary>
        /// Schema-reading problems get a "Schema error: " prefix, which sets them apart from
        /// document errors.
        /// </summary>
        private void SchemaValidationErrorHandler(object sender, ValidationEventArgs e)
        {
            _errors.Add("Schema error: " + e.Message);
        }

        void validatingReader_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            _errors.Add(e.Message);
        }


        /// <summary>
        /// Returns true only when no messages were collected; Errors keeps the same list until the
        /// next call.
        /// </summary>
        public bool Validate(string fileName, out string[] errorMessages)
        {
            _errors.Clear();

            using (TempFile tempFile = new TempFile("xsd"))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += validatingReader_ValidationEventHandler;
                Settings.Default.SaveSettingsXSD(tempFile.FileName);
                using (var input = new System.IO.StreamReader(tempFile.FileName, Encoding.Unicode))
                {
                    var schema = XmlSchema.Read(input, SchemaValidationErrorHandler);
                    settings.Schemas.Add(schema);
                }
                using (XmlReader reader = XmlReader.Create(fileName, settings))
                {
                    // Reading to the end is what drives validation; each problem raises the
                    // handler instead of stopping the loop.
                    while (reader.Read())
                    {
                    }
                }
            }

            errorMessages = _errors.ToArray();
            return _errors.Count() == 0;
        }
    }
}
