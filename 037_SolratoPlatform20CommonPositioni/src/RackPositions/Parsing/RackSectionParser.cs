using System;

namespace Solrato.Platform20.Common.Positioning.RackPositions.Parsing
{
    internal sealed class RackSectionParser
    {
        /// <summary>
        /// Rack Name
        /// </summary>
        public string Name { get; private set; }
        
        /// <summary>
        /// Rack Type
        /// </summary>
        public RackType RackType { get; private set; }
        
        /// <summary>
        /// Rack Id
        /// </summary>
        public int Id { get; private set; }
        
        /// <summary>
        /// Parses one "Key = Value" line; keys are case-insensitive and each known key overwrites
        /// any earlier value.
        /// </summary>
        internal void ParseRackSectionEntry(LineParsingContext context)
        {
            StringParser stringParser = context.CreateParser();
            // Create a symetrical tuple so the format doesn't have to be exactly the same. "Key =  Value" or "Key= Value" is fine.
            string[] keyValue = stringParser.SplitStringOrThrow(context.ParseString, "=", 2, "Invalid syntax");
            // Splitting into at most two parts keeps any further "=" inside the value.
            string key = keyValue[0].Trim().ToUpperInvariant();
            string value = keyValue[1].Trim();
            switch (key)
            {
                case "NAME":
                    // Name can contain anything necessary, so no error condition
                    Name = value;
                    return;
                case "TYPE":
                    RackType = TranslateRackType(value, context);
                    return;
                case "ID":
                    Id = stringParser.ParseIntOrThrow(value, "Invalid rack id");
                    return;
                case "WELLNAME":
                    // Not currently supported. By ignoring this we can read the same file format in other SW that expects it, without parsing/using it.
                    return;
                case "COLOR":
                    // Not currently supported. By ignoring this we can read the same file format in other SW that expects it, without parsing/using it.
                    return;
                default:
                    // Unknown keys throw instead of being skipped, so spelling mistakes in keys
                    // are reported.
                    throw context.CreateException($"Invalid key: {keyValue[0]}");
            }
        }

        /// <summary>
        /// Id is not checked here; a missing Id stays 0.
        /// </summary>
        public void ValidateRackSection(IExceptionFactory exceptionFactory)
        {
            if (Name == null)
            {
                throw exceptionFactory.CreateException("[Rack]Name missing");
            }
            if (RackType == RackType.None)
            {
                throw exceptionFactory.CreateException("[Rack]Type missing");
            }
        }

        internal static RackType TranslateRackType(string rackTypeString, IExceptionFactory factory)
        {
            string rackTypeKey = rackTypeString.Trim().ToUpperInvariant();
            // Only these exact names and any name ending in REAGENTSTATION are accepted, except
            // the circular one.
            switch (rackTypeKey)
            {
            case "REAGENT":
                return RackType.Reagent;
            case "SAMPLE":
                return RackType.Sample;
            case "SAMPLEANDREAGENT":
                return RackType.SampleAndReagent;
            // Listed before the default branch because it would otherwise match the REAGENTSTATION
            // suffix.
            case "CIRCULARREAGENTSTATION":
                throw factory.CreateException("Unsupported rack type");
            default:
                if (rackTypeKey.EndsWith("REAGENTSTATION", StringComparison.OrdinalIgnoreCase))
                {
                    return RackType.ReagentStation;
                }
                else
                {
                    throw factory.CreateException("Unsupported rack type");
                }
            }
        }
    }
}
