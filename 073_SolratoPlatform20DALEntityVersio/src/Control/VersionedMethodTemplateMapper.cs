/*
 * Maps between the model MethodTemplate and its versioned XML form, and keeps a Run's stored XML
 * and its in-memory template in step. Writing goes from the model to a versioned template, then to
 * a current root, then to an XML string through MethodTemplateEntityVersionConverter. Reading goes
 * the other way, letting the converter upgrade older stored versions first. The method definition
 * is a string on the model and an XElement in the versioned form, converted by the last two
 * methods. Each mapping method returns null for a null input.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control
{
    public static class VersionedMethodTemplateMapper
    {
        public static MethodTemplate ToMethodTemplate(this VersionedMethodTemplate versionedMethodTemplate)
        {
            if (versionedMethodTemplate == null)
            {
                return null;
            }

            // SupportedInstrumentTypes stays null when the source list is null rather than
            // becoming empty. Features is always a new empty list, as nothing in the versioned
            // template is mapped to it.
            var methodTemplate = new MethodTemplate()
            {
                Name = versionedMethodTemplate.Name,
                Description = versionedMethodTemplate.Description,
                Definition = ConvertMethodContentToDefinition(versionedMethodTemplate.MethodContent),
                SupportedInstrumentTypes = versionedMethodTemplate.SupportedInstrumentTypes?.
                                                                   Select(t => t.ToInstrumentTypeMethodTemplate()).ToList(),
                MethodTemplateType = versionedMethodTemplate.MethodTemplateType.ToNonVersionedMethodTemplateType(),
                Features = new System.Collections.Generic.List<FeatureMethodTemplate>()
            };

            return methodTemplate;
        }

        public static VersionedMethodTemplate ToVersionedMethodTemplate(this MethodTemplate methodTemplate)
        {
            if (methodTemplate == null)
            {
                return null;
            }

            // Features from the model are not copied, so a trip through this form and back yields
            // an empty Features list.
            var versionedMethodTemplate = new VersionedMethodTemplate()
            {
                Name = methodTemplate.Name,
                Description = methodTemplate.Description,
                MethodContent = ConvertDefinitionToMethodContent(methodTemplate.Definition),
                SupportedInstrumentTypes = methodTemplate.SupportedInstrumentTypes?.
                                                          Select(t => t.ToVersionedInstrumentType()).ToList(),
                MethodTemplateType = methodTemplate.MethodTemplateType.ToVersionedMethodTemplateType(),
            };

            return versionedMethodTemplate;
        }

        public static string SerializeToVersionedMethodTemplateRootAsXmlString(MethodTemplate methodTemplate)
        {
            if (methodTemplate == null)
            {
                return null;
            }
            var versionedMethodTemplate = methodTemplate.ToVersionedMethodTemplate();
            // The template is wrapped in the current root type because the converter's serializer
            // works on roots.
            var versionedMethodTemplateRoot = new VersionedMethodTemplateRoot { VersionedMethodTemplate = versionedMethodTemplate };
            string xml = MethodTemplateEntityVersionConverter.GetVersionedMethodTemplateRootXmlFrom(versionedMethodTemplateRoot);
            return xml;
        }

        public static MethodTemplate DeserializeToMethodTemplate(string versionedMethodTemplateRootAsXmlString)
        {
            if (versionedMethodTemplateRootAsXmlString == null)
            {
                return null;
            }

            var converter = new MethodTemplateEntityVersionConverter();
            // Returns the root already upgraded to the current version. Unreadable content
            // surfaces as FormatException, and an unknown version as VersionNotSupportedException.
            VersionedMethodTemplateRoot x = converter.ConvertToVersionedMethodTemplateRootFrom(versionedMethodTemplateRootAsXmlString);
            VersionedMethodTemplate versionedMethodTemplate = x.VersionedMethodTemplate;
            MethodTemplate methodTemplate = versionedMethodTemplate.ToMethodTemplate();
            return methodTemplate;
        }

        public static MethodTemplate GetMethodTemplate(Run run)
        {
            // Cache the method template in memory after first access
            if (run == null)
            {
                return null;
            }

            // Deserializes only while the cache is null; later calls return the cached object.
            // Empty XML, as SetMethodTemplate writes for null, leaves the cache null, so the
            // method returns null.
            if (run.TransientMethodTemplateDoNotAccessDirectly == null &&
                !string.IsNullOrEmpty(run.MethodTemplateAsXml))
            {
                run.TransientMethodTemplateDoNotAccessDirectly = DeserializeToMethodTemplate(run.MethodTemplateAsXml);
            }

            return run.TransientMethodTemplateDoNotAccessDirectly;
        }

        public static void SetMethodTemplate(Run run, MethodTemplate methodTemplate)
        {
            if (run == null)
            {
                return;
            }

            // Both fields are set together so the cache read by GetMethodTemplate matches the
            // stored XML. Clearing writes an empty string, which GetMethodTemplate treats as no
            // template.
            if (methodTemplate != null)
            {
                run.TransientMethodTemplateDoNotAccessDirectly = methodTemplate;
                run.MethodTemplateAsXml = SerializeToVersionedMethodTemplateRootAsXmlString(methodTemplate);
            }
            else
            {
                run.TransientMethodTemplateDoNotAccessDirectly = null;
                run.MethodTemplateAsXml = string.Empty;
            }
        }

        public static string ConvertMethodContentToDefinition(XElement methodContent)
        {
            if (methodContent == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder();
            // With no declaration, the string begins directly with the element's start tag, and
            // child elements go on indented lines.
            XmlWriterSettings settings = new XmlWriterSettings(){ OmitXmlDeclaration = true, Indent = true };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                methodContent.Save(writer);
                writer.Flush();
            }

            return sb.ToString();
        }
        public static XElement ConvertDefinitionToMethodContent(string definition)
        {
            if (definition == null)
            {
                return null;
            }

            using (System.IO.StringReader sr = new System.IO.StringReader(definition))
            using (XmlReader reader = XmlReader.Create(sr))
            {
                // Expects well-formed text with a single root element; otherwise XElement.Load
                // throws XmlException. The default load options discard the insignificant
                // indentation written by ConvertMethodContentToDefinition.
                XElement methodContent = XElement.Load(reader);
                return methodContent;
            }
        }
    }
}
