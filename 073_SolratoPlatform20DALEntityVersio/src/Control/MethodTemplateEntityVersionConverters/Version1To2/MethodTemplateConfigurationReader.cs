/*
 * Builds a method template entity from XML by reading named child sections of the root. It reads
 * name, description and template type from the description section, the first element under the
 * method definition section as raw markup, an integer definition version and an optional list of
 * supported instrument types. Instrument type text is resolved through a case-insensitive table
 * built once from the enum names plus three aliases, and any unresolved text falls back to one
 * default member. When the supported types section is absent, the list is derived from the partly
 * built template, so that step has to come after all other fields are filled.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version2_1.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Control.MethodTemplateEntityVersionConverters.Version1To2;

internal static class MethodTemplateConfigurationReader
{
    /// <summary>
    /// Static initialization builds the table before Read first runs, and every call reuses it; its
    /// string keys ignore letter case.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, InstrumentType> InstrumentTypeMap = CreateInstrumentTypeMap();

    private const string MethodDefinitionSection = "methodDefinition";
    private const string DescriptionSection = "description";
    private const string NameNode = "name";
    private const string DescriptionNode = "description";
    private const string MethodTemplateTypeNode = "methodTemplateType";
    private const string DefinitionVersionSection = "definitionVersion";

    public static MethodTemplate Read(XContainer root)
    {
        var methodTemplate = new MethodTemplate();

        // Only direct children of the root are searched. Comparing an XName with a plain string
        // matches elements that have no namespace. When a section repeats, the first one wins.
        var descriptionSection = root.Elements().Where(x => x.Name == DescriptionSection).FirstOrDefault();
        if (descriptionSection != null)
        {
            var name = descriptionSection.Elements().Where(x => x.Name == NameNode).FirstOrDefault();
            if (name != null)
            {
                methodTemplate.Name = name.Value;
            }

            var description = descriptionSection.Elements().Where(x => x.Name == DescriptionNode).FirstOrDefault();
            if (description != null)
            {
                methodTemplate.Description = description.Value;
            }

            var methodTemplateType =
                descriptionSection.Elements().Where(x => x.Name == MethodTemplateTypeNode).FirstOrDefault();
            if (methodTemplateType != null)
            {
                // With ignoreCase set to true, any casing of a member name is accepted. Text that
                // names no member throws rather than defaulting to Other.
                methodTemplate.MethodTemplateType =
                    (MethodTemplateType)Enum.Parse(typeof(MethodTemplateType), methodTemplateType.Value, true);
            }
            else
            {
                // A description section without a type element defaults to Other;
                // without any description section the type is left unset.
                methodTemplate.MethodTemplateType = MethodTemplateType.Other;
            }
        }

        var definitionSection = root.Elements().Where(x => x.Name == MethodDefinitionSection).FirstOrDefault();
        // An empty or text-only definition element leaves Definition unset. Only the first child
        // element is kept, serialized with its markup by ToString, and any later siblings are
        // dropped.
        if (definitionSection != null && definitionSection.HasElements)
        {
            methodTemplate.Definition = definitionSection.Elements().First().ToString();
        }

        var definitionVersionSection =
            root.Elements().Where(x => x.Name == DefinitionVersionSection).FirstOrDefault();
        if (definitionVersionSection != null)
        {
            // Invariant culture with Integer style allows surrounding whitespace and a leading
            // sign. Non-numeric text or a value outside the int range throws.
            methodTemplate.DefinitionVersion =
                int.Parse(definitionVersionSection.Value, NumberStyles.Integer, NumberFormatInfo.InvariantInfo);
        }
        var supportedInstrumentTypesSection = root.Elements().Where(x => x.Name == "supportedInstrumentTypes")
            .FirstOrDefault();
        if (supportedInstrumentTypesSection != null)
        {
            // Each instrumentType child adds one entry, and duplicates are kept. An empty section
            // still returns here with an empty list and skips the derived types below.
            foreach (var instrumentTypeElement in supportedInstrumentTypesSection.Elements().Where(x => x.Name == "instrumentType"))
            {
                methodTemplate.SupportedInstrumentTypes.Add(new InstrumentTypeMethodTemplate
                {
                    InstrumentType = ParseInstrumentType(instrumentTypeElement.Value),
                });
            }
            return methodTemplate;
        }

        // The checker receives the template built so far, so the definition and type fields read
        // above shape which instrument types are added.
        foreach (InstrumentType instrumentType in
                 NumberOfTraysCompatibilityDataLayerChecker.GetSupportedInstrumentTypes(methodTemplate))
        {
            methodTemplate.SupportedInstrumentTypes.Add(new InstrumentTypeMethodTemplate
            {
                InstrumentType = instrumentType
            });
        }
        return methodTemplate;
    }

    private static IReadOnlyDictionary<string, InstrumentType> CreateInstrumentTypeMap()
    {
        Dictionary<string, InstrumentType> dictionary = Enum.GetValues(typeof(InstrumentType))
            .Cast<InstrumentType>().ToDictionary(t => t.ToString(), t => t, StringComparer.OrdinalIgnoreCase);

        // Add throws if an alias matches an existing enum name regardless of case, which would
        // fail static initialization, so aliases must never collide with member names.
        dictionary.Add("Solrato1K", InstrumentType.Solrato1NeedleBase);
        dictionary.Add("Solrato1KPlus", InstrumentType.Solrato1NeedleMedium);
        dictionary.Add("Solrato1SPlus", InstrumentType.Solrato1NeedlePlus);

        return dictionary;
    }

    /// <summary>
    /// An alias in any casing resolves to its mapped member. A misspelled name, an empty string or
    /// whitespace returns the fallback member.
    /// </summary>
    private static InstrumentType ParseInstrumentType(string? text)
    {
        // Blank, unknown or unmapped text falls back to Solrato8K instead of failing the whole
        // read.
        if (string.IsNullOrWhiteSpace(text)) { return InstrumentType.Solrato8K; }

        // The whitespace guard above also keeps a null key away from TryGetValue, which would
        // throw on null.
        return !InstrumentTypeMap.TryGetValue(text, out InstrumentType type) ? InstrumentType.Solrato8K : type;
    }
}
