/*
 * Builds a RackDefinition from section-based rack text. Vial types come from [Wells],
 * [MixMaxVolumes] and [MixOffsets], vials from [PhysicalWells] and [Graphics], displayed positions
 * from [RackPos], and name and type from [Rack]. The file, stream and text entry points all end in
 * FromLines. One parsing context supplies section ranges and errors, and one type mapper is shared
 * by every vial parse.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Positioning.RackPositions.Parsing;

namespace Solrato.Platform20.Common.Positioning.RackPositions
{
    public static class RackDefinitionParser
    {
        /// <summary>
        /// Windows code page 1252 is used unless a caller passes another encoding.
        /// </summary>
        public static System.Text.Encoding DefaultRackFileEncoding { get; } = Encoding.GetEncoding(1252);

        public static RackDefinition FromFile(string filePath) => FromFile(filePath, DefaultRackFileEncoding);

        public static RackDefinition FromFile(string filePath, Encoding encoding)
        {
            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The sourceId is the file name without its extension, while FileName gets the
                // path exactly as passed in.
                RackDefinition definition = FromStream(stream, encoding, Path.GetFileNameWithoutExtension(filePath));
                definition.FileName = filePath;
                return definition;
            }
        }

        public static RackDefinition FromStream(Stream stream, Encoding encoding, string sourceId)
        {
            // With byte order mark detection on, a BOM in the stream overrides the given encoding.
            using (var reader = new StreamReader(stream, encoding, true))
            {
                return FromText(reader.ReadToEnd(), sourceId);
            }
        }

        /// <summary>
        /// Splitting on '\n' alone can leave a trailing '\r' on each line; the section header
        /// checks trim every line before matching.
        /// </summary>
        public static RackDefinition FromText(string definition, string sourceId) =>
            FromLines(definition.Split('\n'), sourceId);

        public static RackDefinition FromLines(IEnumerable<string> lines, string sourceId)
        {
            var parsingContext = new SourceParsingContext(sourceId, lines);

            // Types must be parsed before any vial, because VialsParser looks vial types up
            // through this mapper.
            var typeMapper = ParseVialTypes(parsingContext);
            var vialParser = new VialsParser(typeMapper);

            var physicalVials = GetSectionLines(parsingContext, "PhysicalWells")
                .SelectMany(vialParser.ParseVials)
                .ToList();

            // The call sits between the [PhysicalWells] pass and the [Graphics] pass, so vials
            // parsed before it and vials parsed after it are handled differently by the mapper.
            typeMapper.DontValidateNewVialsAddedAfterThis();

            var graphicalSectionLines = GetSectionLines(parsingContext, "graphics");
            var graphicalVials = graphicalSectionLines
                .SelectMany(vialParser.ParseVials)
                .ToList();

            if (physicalVials.Count != graphicalVials.Count)
            {
                throw parsingContext.CreateException("Vials defined in [PhysicalWells] and [Graphics] do not match");
            }

            // Duplicate physical vial names make ToDictionary throw here.
            var vialNameToIndexMapping = physicalVials.Select((e, i) => (e, i))
                .ToDictionary(v => v.e.Name, v => v.i);
            // Both lists are sorted by name and paired, then put back into physical order. For
            // example, physical B, A and graphics A, B pair as (A, A) and (B, B) and end as B, A.
            var mixedVials = graphicalVials
                .OrderBy(vial => vial.Name)
                .Zip(physicalVials.OrderBy(vial => vial.Name), (a, b) => (a, b))
                .Select(vials => MergeVials(vials.b, vials.a, parsingContext))
                .OrderBy(vial => vialNameToIndexMapping[vial.Name])
                .ToList();

            var graphicalLookup = mixedVials.ToDictionary(vial => vial.Name);
            var texts = graphicalSectionLines
                .SelectMany(vialParser.ParseText)
                .ToList();

            var positions = GetSectionLines(parsingContext, "RackPos")
                .SelectMany(vialParser.ParsePositions)
                .ToList();
            // Each [RackPos] entry is a vial name that must exist among the merged vials.
            // chosenGraphics follows [RackPos] order and keeps any repeats.
            if (!positions.All(graphicalLookup.ContainsKey))
            {
                throw parsingContext.CreateException(
                    "Not all positions defined in section [RackPos] was found in section [Graphics]");
            }
            var chosenGraphics = positions.Select(vial => graphicalLookup[vial]).ToList();

            var rackSectionParser = new RackSectionParser();
            var rackSectionLines = GetSectionLines(parsingContext, "rack");

            foreach (var line in rackSectionLines)
            {
                rackSectionParser.ParseRackSectionEntry(line);
            }

            // Rack and type validation run before the empty-vials check, so their errors are
            // raised first.
            rackSectionParser.ValidateRackSection(parsingContext);
            typeMapper.ValidateAfterLoad(parsingContext);

            if (mixedVials.Count == 0)
            {
                throw parsingContext.CreateException("No vial positions in rack");
            }

            return new RackDefinition(mixedVials, chosenGraphics, texts, sourceId, rackSectionParser.Name, rackSectionParser.RackType);
        }

        private static Vial MergeVials(Vial physical, Vial graphical, SourceParsingContext context)
        {
            // Names must agree; sorting by name alone would pair mismatched lists
            // silently.
            if (physical.Name != graphical.Name)
            {
                throw context.CreateException("Vials defined in [PhysicalWells] and [Graphics] do not match");
            }

            // Name, physical descriptor, column and row come from the physical vial; only the
            // graphical descriptor is taken from the graphical one.
            return new Vial(physical.Name, physical.PhysicalDescriptor, graphical.GraphicalDescriptor)
            {
                Column = physical.Column, Row = physical.Row
            };
        }

        /// <summary>
        /// Sections are read in a fixed order (wells, then mix volumes, then mix offsets), and the
        /// mapper is built only after all three.
        /// </summary>
        private static VialTypeMapper ParseVialTypes(SourceParsingContext context)
        {
            var vialInformationParser = new VialInformationParser();

            foreach (var line in GetSectionLines(context, "wells"))
            {
                vialInformationParser.ParseWellTypes(line);
            }

            foreach (var line in GetSectionLines(context, "MixMaxVolumes"))
            {
                vialInformationParser.ParseMixVolumes(line);
            }

            foreach (var line in GetSectionLines(context, "MixOffsets"))
            {
                vialInformationParser.ParseMixOffsets(line);
            }

            return vialInformationParser.BuildMapper();
        }

        /// <summary>
        /// A section starts at a line whose trimmed text begins with "[name]", ignoring case, and
        /// ends at the next line whose trimmed text begins with "[".
        /// </summary>
        private static IEnumerable<LineParsingContext> GetSectionLines(SourceParsingContext context, string section)
        {
            string sectionHeader = "[" + section + "]";
            return context.GetRange(
                line => line.Trim().StartsWith(sectionHeader, StringComparison.OrdinalIgnoreCase),
                line => line.Trim().StartsWith("[", StringComparison.OrdinalIgnoreCase));
        }
    }
}
