/*
 * Maps an instrument type to a fixed chip configuration and reads from it whether reference
 * subtraction mode is supported. Legacy instruments whose reference subtraction support is
 * `AlwaysUnsupported` get a separate older configuration. Other instruments use a lookup table,
 * and unlisted types fall back to the series 1 configuration.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Chip
{
    public static class ChipConfigurationProvider
    {
        private static readonly ChipConfiguration SolratoSeries1Configuration = new ChipConfiguration
        (
            true,
            new short[] { 1, 2, 3, 4, 5 },
            true
        );

        private static readonly ChipConfiguration SolratoSeries8Configuration = new ChipConfiguration
        (
            true,
            new short[] { 1 },
            false
        );

        private static readonly ChipConfiguration SolratoLegacyConfigurationDefault = new ChipConfiguration
        (
            false,
            new short[] { 1, 2, 3 },
            true
        );

        private static readonly ChipConfiguration SolratoLegacyConfigurationOld = new ChipConfiguration
        (
            false,
            new short[] { 1, 3 },
            false
        );

        /// <summary>
        /// The fallback for unknown instruments is the same instance as the series 1 configuration,
        /// not a copy.
        /// </summary>
        private static readonly ChipConfiguration SolratoUnknownConfiguration = SolratoSeries1Configuration;

        /// <summary>
        /// Only these three types can receive the older legacy configuration.
        /// </summary>
        private static readonly IReadOnlyCollection<InstrumentType> SolratoLegacyInstrumentTypes = new[]
        {
            InstrumentType.SolratoT100,
            InstrumentType.SolratoT200,
            InstrumentType.SolratoS200
        };

        /// <summary>
        /// Both 8K models share one instance, and the three legacy types share the default legacy
        /// instance. `Prototype` and `NotSupported` map to the fallback.
        /// </summary>
        private static readonly IReadOnlyDictionary<InstrumentType, ChipConfiguration> Map = new Dictionary<InstrumentType, ChipConfiguration>()
        {
            { InstrumentType.Solrato8K, SolratoSeries8Configuration },
            { InstrumentType.SolratoT100, SolratoLegacyConfigurationDefault },
            { InstrumentType.SolratoT200, SolratoLegacyConfigurationDefault },
            { InstrumentType.SolratoS200, SolratoLegacyConfigurationDefault },
            { InstrumentType.Solrato8KPlus, SolratoSeries8Configuration },
            { InstrumentType.Prototype, SolratoUnknownConfiguration },
            { InstrumentType.NotSupported, SolratoUnknownConfiguration },
            { InstrumentType.Solrato1K, SolratoSeries1Configuration },
            { InstrumentType.Solrato1KPlus, SolratoSeries1Configuration },
            { InstrumentType.Solrato1SPlus, SolratoSeries1Configuration }
        };

        /// <summary>
        /// The legacy override is checked before the map. Example: `SolratoT200` with
        /// `AlwaysUnsupported` returns `SolratoLegacyConfigurationOld`, and with any other support
        /// mode it returns `SolratoLegacyConfigurationDefault`. `Solrato8K` with
        /// `AlwaysUnsupported` is not a legacy type, so it still returns
        /// `SolratoSeries8Configuration`.
        /// </summary>
        internal static ChipConfiguration GetConfiguration(InstrumentType instrumentType, ReferenceSubtractionModeSupport referenceSubtractionModeSupport)
        {
            if (referenceSubtractionModeSupport == ReferenceSubtractionModeSupport.AlwaysUnsupported &&
                SolratoLegacyInstrumentTypes.Contains(instrumentType))
            {
                return SolratoLegacyConfigurationOld;
            }

            return Map.TryGetValue(instrumentType, out var result)
                ? result
                : SolratoUnknownConfiguration;
        }

        /// <summary>
        /// Goes through `GetConfiguration`, so the same legacy override and the same fallback
        /// apply.
        /// </summary>
        public static bool IsReferenceSubtractionModeSupported(InstrumentType instrumentType, ReferenceSubtractionModeSupport referenceSubtractionModeSupport)
        {
            return GetConfiguration(instrumentType, referenceSubtractionModeSupport).IsReferenceSubtractionModeSupported;
        }
    }
}
