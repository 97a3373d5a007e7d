/*
 * Turns legacy method template XML into a version-1 versioned root, repairs version-2 XML text so
 * it can be deserialized, and maps version-1 roots to version-2 roots. ParseXml goes through
 * ParseXmlToMethodTemplate, which parses the string into one element and hands it to the
 * configuration reader. ParseXml then copies the entity's fields into version-1 types, casting
 * enums by their numeric values. One mapper, built and validated during type initialization,
 * serves every Convert call.
 */
using AutoMapper;
using Version1 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodTemplateEntityVersion.Version1;
using Version2 = Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodTemplateEntityVersion.Version2;
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models;
using System;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version1To2;

public sealed class MethodTemplateEntityConverterVersion1To2 : IConverter<Version1.VersionedMethodTemplateRoot,
    Version2.VersionedMethodTemplateRoot>
{
    /// <summary>
    /// AssertConfigurationIsValid throws when a destination member has no source. Because this is a
    /// static initializer, that failure surfaces as a TypeInitializationException on first use of
    /// the class.
    /// </summary>
    private static readonly IMapper Mapper = Create();

    private static IMapper Create()
    {
        var config = new MapperConfiguration(c =>
        {
            // A null source collection stays null instead of becoming empty, and null source
            // values are copied as null.
            c.AllowNullCollections = true;
            c.AllowNullDestinationValues = true;
            c.CreateMap<Version1.VersionedMethodTemplateRoot, Version2.VersionedMethodTemplateRoot>();
            c.CreateMap<Version1.VersionedMethodTemplate, Version2.VersionedMethodTemplate>();
            c.CreateMap<Version1.VersionedInstrumentType, Version2.VersionedInstrumentType>();
            c.CreateMap<Version1.VersionedMethodTemplateType, Version2.VersionedMethodTemplateType>();
        });
        config.AssertConfigurationIsValid();
        return config.CreateMapper();
    }

    public static MethodTemplate ParseXmlToMethodTemplate(string versionedXmlContent)
    {
        // Malformed text or text with more than one root element throws an XmlException. The
        // parsed element itself is the root, so the reader looks at its direct children.
        XElement xdoc = XElement.Parse(versionedXmlContent);
        return MethodTemplateConfigurationReader.Read(xdoc);
    }

    public static Version1.VersionedMethodTemplateRoot ParseXml(string versionedXmlContent)
    {
        MethodTemplate methodTemplateEntity = ParseXmlToMethodTemplate(versionedXmlContent);
        Version1.VersionedMethodTemplate versionedMethodTemplate = new Version1.VersionedMethodTemplate
        {
            Description = methodTemplateEntity.Description,
            MethodContent = VersionedMethodTemplateMapper.ConvertDefinitionToMethodContent(methodTemplateEntity.Definition),
            Name = methodTemplateEntity.Name,
            SupportedInstrumentTypes = methodTemplateEntity.SupportedInstrumentTypes?.Select(t => (Version1.VersionedInstrumentType)t.InstrumentType).ToList(),
            MethodTemplateType = (Version1.VersionedMethodTemplateType)methodTemplateEntity.MethodTemplateType
        };
        return new Version1.VersionedMethodTemplateRoot { VersionedMethodTemplate = versionedMethodTemplate };
    }

    /// <summary>
    /// Converts the supported instrument types section back into real DataContract xml,
    /// so that the whole XML file can be deserialized afterwards.
    /// </summary>
    public static string RepairVersion2Content(string versionedXmlContent)
    {
        if (string.IsNullOrWhiteSpace(versionedXmlContent))
        {
            return versionedXmlContent;
        }
        // Only the last occurrence and the text after it are rewritten. Everything before it is
        // kept verbatim.
        var methodContentStart = versionedXmlContent.LastIndexOf("<SupportedInstrumentTypes",
            StringComparison.Ordinal);
        if (methodContentStart < 0)
        {
            return versionedXmlContent;
        }
        var start = versionedXmlContent.Substring(0, methodContentStart);
        // Ordinal replacements: the namespace declaration is removed only when it is followed by
        // exactly one space. Prefixed instrument type tags become unprefixed tags with an empty
        // default namespace, so the deserializer reads them as elements in no namespace.
        var methodContent = versionedXmlContent.Substring(methodContentStart).Replace(
            @"xmlns:d3p1=""http://schemas.datacontract.org/2004/07/Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodTemplateEntityRoot"" ",
            "").Replace("<d3p1:VersionedInstrumentType>", "<VersionedInstrumentType xmlns=\"\">")
            .Replace("</d3p1:VersionedInstrumentType>", "</VersionedInstrumentType>");
        return start + methodContent;
    }

    public Version2.VersionedMethodTemplateRoot Convert(Version1.VersionedMethodTemplateRoot source)
    {
        return Mapper.Map<Version2.VersionedMethodTemplateRoot>(source);
    }
}
