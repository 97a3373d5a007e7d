/*
 * Translates texts read from an import file into the data model's step purpose, injection,
 * concentration unit and run type enumerations. Step purposes are looked up by whole text ignoring
 * case, injection types by case-sensitive prefix, and concentration units by exact text. Blank
 * input gives the None or NotDefined value in every lookup. InjectionArgument relies on
 * GetInjectionType, and HasControlType tests membership in a fixed set of injection types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.Import.Parsers
{
    internal static class BlrFileTypeConverter
    {
        /// <summary>
        /// Step purpose texts as they appear in the file; the map's comparer ignores case, so
        /// "sample" also matches.
        /// </summary>
        private const string AssayStepPurposeStartup = "Startup";
        private const string AssayStepPurposeConditioning = "Conditioning";
        private const string AssayStepPurposeSample = "Sample";
        private const string AssayStepPurposeControlSample = "Control sample";
        private const string AssayStepPurposeSolventCorrection = "Solvent correction";
        private const string AssayStepPurposeCalibration = "Calibration";
        private const string AssayStepPurposeUndefined = "Undefined";
        private const string AssayStepPurposeOther = "Other";

        /// <summary>
        /// Sample and Control sample both become Analysis, and Undefined becomes None, the same
        /// result as an unknown text.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, StepPurposeType> StepPurposeTypeMap = new Dictionary<string, StepPurposeType>(StringComparer.OrdinalIgnoreCase)
        {
            {AssayStepPurposeStartup, StepPurposeType.Startup},
            {AssayStepPurposeConditioning, StepPurposeType.Conditioning},
            {AssayStepPurposeSample, StepPurposeType.Analysis},
            {AssayStepPurposeControlSample, StepPurposeType.Analysis},
            {AssayStepPurposeSolventCorrection, StepPurposeType.SolventCorrection},
            {AssayStepPurposeCalibration, StepPurposeType.Calibration},
            {AssayStepPurposeUndefined, StepPurposeType.None},
            {AssayStepPurposeOther, StepPurposeType.General}
        };

        /// <summary>
        /// Injection type texts, matched against the start of the injection text.
        /// </summary>
        private const string InjectionSample = "Sample";
        private const string InjectionCarryOver = "Carry-over";
        private const string InjectionRegeneration = "Regeneration";
        private const string InjectionSolventCorrection = "Solvent";
        private const string InjectionCapture = "Capture";
        private const string InjectionEnhancement = "Enhancement";
        private const string InjectionGeneral = "General";
        private const string InjectionOther = "Other";

        /// <summary>
        /// No key is a prefix of another, so at most one entry matches a text whatever the
        /// enumeration order; Other and General both give General.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, InjectionType> InjectionTypeMap = new Dictionary<string, InjectionType>()
        {
            {InjectionSample, InjectionType.Analyte},
            {InjectionCarryOver, InjectionType.CarryOverControl},
            {InjectionRegeneration, InjectionType.Regeneration},
            {InjectionSolventCorrection, InjectionType.SolventCorrectionClassic},
            {InjectionCapture, InjectionType.Capture},
            {InjectionEnhancement, InjectionType.Enhancement},
            {InjectionGeneral, InjectionType.General},
            {InjectionOther, InjectionType.General}
        };

        /// <summary>
        /// Keys are case-sensitive, so "M", "mM" and "nM" stay distinct; micro units accept both
        /// the µ and the u spelling.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, ConcentrationUnitType> ConcentrationUnitTypeMap = new Dictionary<string, ConcentrationUnitType>()
        {
            {"", ConcentrationUnitType.None},
            {"µM", ConcentrationUnitType.uM},
            {"uM", ConcentrationUnitType.uM},
            {"µg/ml", ConcentrationUnitType.ug_per_ml},
            {"ug/ml", ConcentrationUnitType.ug_per_ml},
            {"g/l", ConcentrationUnitType.g_per_l},
            {"ng/ml", ConcentrationUnitType.ng_per_ml},
            {"mM", ConcentrationUnitType.mM},
            {"nM", ConcentrationUnitType.nM},
            {"mg/ml", ConcentrationUnitType.mg_per_ml},
            {"M", ConcentrationUnitType.M},
            {"pM", ConcentrationUnitType.pM},
            {"pg/ml", ConcentrationUnitType.pg_per_ml},
            {"Unit", ConcentrationUnitType.Unit},
            {"%", ConcentrationUnitType.Percent}
        };

        /// <summary>
        /// The injection types for which HasControlType returns true.
        /// </summary>
        private static readonly IReadOnlyCollection<InjectionType> InjectionTypesWithControlType = new HashSet<InjectionType>
        {
            InjectionType.Capture,
            InjectionType.Analyte,
            InjectionType.Enhancement,
            InjectionType.General,
            InjectionType.SingleCycleKinetics
        };

        public static StepPurposeType GetStepPurposeType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return StepPurposeType.None;
            }

            // Unknown text gives None instead of throwing.
            return StepPurposeTypeMap.TryGetValue(value, out var type) ? type : StepPurposeType.None;
        }

        public static InjectionType GetInjectionType(string value, bool isMultipleInjections)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return InjectionType.None;
            }

            if (isMultipleInjections)
            {
                // Multiple injections override the text, so any non-blank value gives
                // SingleCycleKinetics.
                return InjectionType.SingleCycleKinetics;
            }

            // "Solvent correction" starts with "Solvent" and so gives SolventCorrectionClassic.
            var mapping = InjectionTypeMap.FirstOrDefault(m => value.StartsWith(m.Key, StringComparison.Ordinal));
            // Every entry has a non-null key, so equality with the default pair means no key
            // matched.
            if (mapping.Equals(default(KeyValuePair<string, InjectionType>)))
            {
                return InjectionType.None;
            }

            return mapping.Value;
        }

        public static ConcentrationUnitType GetConcentrationUnitType(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return ConcentrationUnitType.None;
            }

            // A unit missing from the map throws KeyNotFoundException.
            return ConcentrationUnitTypeMap[value];
        }

        public static bool HasControlType(this InjectionType injectionType)
        {
            return InjectionTypesWithControlType.Contains(injectionType);
        }

        /// <summary>
        /// An empty id means NotDefined; any other id except the immobilization wizard means
        /// Mdl.
        /// </summary>
        public static RunTypeEnumeration GetApplicationType(string runTypeId)
        {
            // Null counts as empty.
            if (string.IsNullOrEmpty(runTypeId))
            {
                return RunTypeEnumeration.NotDefined;
            }

            // Exact, case-sensitive comparison.
            if (string.Equals(runTypeId, "immobilizationWizard", StringComparison.Ordinal))
            {
                return RunTypeEnumeration.Immobilization;
            }

            return RunTypeEnumeration.Mdl;
        }
    }
}
