/*
 * Writes a method template to an XML file. It builds a versioned root object from the given name,
 * description, method definition XML, instrument types and template type. It then serializes that
 * object with a single static serializer and writes the text to the path.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.XmlSerialization;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot;

namespace Solrato.Platform20.DAL.Data.Service
{
    public static class MethodTemplateExportService
    {
        private static readonly XmlSerializer<VersionedMethodTemplateRoot> PredefinedMethodSerializer = new XmlSerializer<VersionedMethodTemplateRoot>();

        public static void SavePredefinedMethod(string path, string description, string methodName, string methodDefinitionXml, IReadOnlyCollection<InstrumentType> supportedInstrumentTypes, MethodTemplateType methodTemplateType)
        {
            var holder = new VersionedMethodTemplateRoot
            {
                VersionedMethodTemplate = new VersionedMethodTemplate
                {
                    Name = methodName,
                    Description = description,
                    MethodContent = VersionedMethodTemplateMapper.ConvertDefinitionToMethodContent(methodDefinitionXml),
                    SupportedInstrumentTypes = supportedInstrumentTypes?.Select(t => VersionedInstrumentTypeMapper.ToVersionedInstrumentType(t)).ToList(),
                        
                    MethodTemplateType = VersionedMethodTemplateTypeMapper.ToVersionedMethodTemplateType(methodTemplateType)
                }
            };
                        
            var methodContent = PredefinedMethodSerializer.ToXmlString(holder);
            // UTF8Encoding(false) writes the file without a byte order mark. File.WriteAllText
            // replaces any existing file at the path.
            File.WriteAllText(path, methodContent, new System.Text.UTF8Encoding(false));
        }
    }
}
