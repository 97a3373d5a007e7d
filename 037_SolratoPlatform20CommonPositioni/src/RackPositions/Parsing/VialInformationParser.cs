namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    using System;

    /// <summary>
    /// Provides a parser that can parse vial informational lines.
    /// </summary>
    /// <remarks>
    /// These line types are:
    /// <code>
    /// [MixMaxVolumes]
    /// [MixOffsets]
    /// [VialTypes]
    /// </code>
    /// </remarks>
    internal sealed class VialInformationParser
    {
        /// <summary>
        /// Gets the vial type mapper being parsed into.
        /// </summary>
        private VialTypeMapper VialTypes { get; } = new VialTypeMapper();
        
        
        public void ParseWellTypes(LineParsingContext line)
        {
            // All three sections write into the same VialTypes mapper, so one vial type can
            // collect volumes and mix data from different sections.
            ParseWellSectionEntry(line, VialTypes);
        }

        public void ParseMixOffsets(LineParsingContext line)
        {
            ParseMixOffsetsSectionEntry(line, VialTypes);
        }

        public void ParseMixVolumes(LineParsingContext line)
        {
            ParseMixMaxVolumesSectionEntry(line, VialTypes);
        }


        /// <summary>
        /// Parses a single line of sample well type section data.
        /// </summary>
        /// <param name="definition">The line containing the definition to parse</param>
        /// <param name="vialTypeMapper">The mapper that creates a new vial and associates it with a well name</param>
        /// <remarks>The well section must be on the form <c>&lt;well name&gt;=[minVolume] [maxVolume]</c></remarks>
        /// <exception cref="FormatException">The <paramref name="definition"/> is not valid</exception>
        private static void ParseWellSectionEntry(LineParsingContext definition, VialTypeMapper vialTypeMapper)
        {
            string[] left = definition.CreateParser()
                                      .SplitStringOrThrow(definition, "=", 2, "Expected well definition of form [Well name]=[min volume] [max volume]");
            // Rows whose key starts with WellName or Help are skipped without checking the
            // right-hand side.
            if (left[0].StartsWith("WellName", StringComparison.OrdinalIgnoreCase) ||
                left[0].StartsWith("Help", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Split on '=' so that only the part after the key is parsed as volumes.
            ParseWellDefinition(vialTypeMapper.GetVialType(left[0]), definition.CreateSublineContext(left[1]));
        }

        private static void ParseWellDefinition(VialType vialType, LineParsingContext definition)
        {
            StringParser parser = definition.CreateParser();
            // Spaces, tabs and commas all separate, so "10,200" and "10 200" are both accepted.
            string[] splits = parser.SplitStringOrThrow(definition, " \t,", 2, "Expecting: [min volume],[max volume]");
            int minVolume = parser.ParseIntOrThrow(splits[0], "Invalid min volume");
            int maxVolume = parser.ParseIntOrThrow(splits[1], "Invalid max volume");

            // An equal min and max is also rejected; for example 50 and 50 throws.
            if (minVolume >= maxVolume)
            {
                throw definition.CreateException("minVolume >= maxVolume");
            }
            
            vialType.DefineMinMaxVolume(minVolume, maxVolume);
        }

        /// <summary>
        /// Parses a single line of mix-needle section data.
        /// </summary>
        /// <param name="definition">The line containing the definition to parse</param>
        /// <param name="vialTypeMapper">The mapper that creates a new vial and associates it with a well name</param>
        /// <remarks>
        /// The mix needle section must be on the form <c>&lt;well name&gt;[maxMixVolume]</c> - only parses the
        /// mix-volumes up to the first <c>=</c> (equals) character.
        /// </remarks>
        /// <exception cref="FormatException">The <paramref name="definition"/> is not valid</exception>
        private static void ParseMixMaxVolumesSectionEntry(LineParsingContext definition, VialTypeMapper vialTypeMapper)
        {
            StringParser parser = definition.CreateParser();
            string[] left = parser.SplitStringOrThrow(definition, "=", 2, "Invalid [MixMaxVolumes] section entry, expecting: [vial type]=[max mix volume] - Missing key");
            // A plain integer is expected after '=', so trailing tokens fail the parse.
            int maxMixVolume = parser.ParseIntOrThrow(left[1], "Invalid max mix volume");

            vialTypeMapper.GetVialType(left[0]).MixMaxVolume = maxMixVolume;
        }

        /// <summary>
        /// Parses a single line of mix-needle section data.
        /// </summary>
        /// <param name="line">The line containing the line to parse</param>
        /// <param name="vialTypeMapper">The mapper that creates a new vial and associates it with a well name</param>
        /// <remarks>
        /// The mix-offset section must be on the form <c>&lt;well name&gt;[lowerMixNeedleOffset] [upperMixNeedleOffset]</c>.
        /// 
        /// The mixing height designates whether or not the position is mix-capable. If same, the
        /// vial is marked as mix-capable (<see cref="VialType.IsMixSupported"/>)
        /// </remarks>
        /// <exception cref="FormatException">The <paramref name="line"/> is not valid</exception>
        private static void ParseMixOffsetsSectionEntry(LineParsingContext line, VialTypeMapper vialTypeMapper)
        {
            StringParser parser = line.CreateParser();
            string[] left = parser.SplitStringOrThrow(line, "=", 2, "Invalid [MixOffsets] section entry, expecting: [vial type]=[lower mix needle offset] [upper mix needle offset] - Missing key");
            string[] right = parser.SplitStringOrThrow(left[1], " \t", 2, "Invalid [MixOffsets] section entry, expecting: [vial type]=[lower mix needle offset] [upper mix needle offset] - Bad value");
            // Both offsets are checked for a valid integer, but their values are discarded; a
            // valid line only marks the type as mix-capable.
            _ = parser.ParseIntOrThrow(right[0], "Invalid lower mix needle offset");
            _ = parser.ParseIntOrThrow(right[1], "Invalid upper mix needle offset");

            vialTypeMapper.GetVialType(left[0]).IsMixSupported = true;
        }

        public VialTypeMapper BuildMapper()
        {
            // Returns the live mapper rather than a copy, so later parsing still changes what the
            // caller holds.
            return VialTypes;
        }
    }
}
