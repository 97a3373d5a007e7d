/*
 * Translates method-run enumerations into the data access layer's enumerations for storage. Each
 * converter maps a member to its same-named counterpart explicitly rather than by casting, so the
 * underlying numbers of the two enum types need not line up. Inject types go through a lookup
 * table, warnings are rebuilt flag by flag, and control type, concentration unit and step purpose
 * use switch expressions. Unmatched values fall back to None, except control type, which falls
 * back to the zero value of ControlType.
 */
using System.Collections.Generic;
using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.EventArgs;
using Solrato.Platform20.Control.MethodRun.Metadata;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.InstrumentManagement
{
    public static class MethodRunToDataAccessLayer
    {
        /// <summary>
        /// One entry per method-run inject type that has a stored counterpart. A duplicate key
        /// would make Dictionary.Add throw during type initialization, so each inject type can
        /// appear only once.
        /// </summary>
        private static readonly Dictionary<MethodRunInjectType, InjectionType> MethodRunInjectTypeToInjectTypeMap = new Dictionary<MethodRunInjectType, InjectionType>
        {
            { MethodRunInjectType.Capture, InjectionType.Capture },
            { MethodRunInjectType.Analyte, InjectionType.Analyte },
            { MethodRunInjectType.Enhancement, InjectionType.Enhancement },
            { MethodRunInjectType.Regeneration, InjectionType.Regeneration },
            { MethodRunInjectType.SingleCycleKinetics, InjectionType.SingleCycleKinetics },
            { MethodRunInjectType.SolventCorrectionClassic, InjectionType.SolventCorrectionClassic },
            { MethodRunInjectType.SolventCorrectionStepwise, InjectionType.SolventCorrectionStepwise },
            { MethodRunInjectType.Wash, InjectionType.Wash },
            { MethodRunInjectType.CarryOverControl, InjectionType.CarryOverControl },
            { MethodRunInjectType.General, InjectionType.General },
            { MethodRunInjectType.Aba, InjectionType.Aba },
            { MethodRunInjectType.Ligand, InjectionType.Ligand },
            { MethodRunInjectType.Dual, InjectionType.Dual }
        };

        /// <summary>
        /// Inject types missing from the table become None, so a new MethodRunInjectType
        /// needs an entry here to be stored as itself.
        /// </summary>
        public static InjectionType ConvertInjectType(MethodRunInjectType injectType)
        {
            // Example: Ligand finds its entry and returns InjectionType.Ligand.
            return MethodRunInjectTypeToInjectTypeMap.TryGetValue(injectType, out var dalInjectType) ? dalInjectType : InjectionType.None;
        }

        /// <summary>
        /// Only the listed flags carry over; any other MethodRunWarnings bits are dropped, and
        /// a value with none of them gives None.
        /// </summary>
        public static WarningType ConvertWarningType(MethodRunWarnings warningType)
        {
            // Starts at None and ORs in one output flag for each input flag found, so AirInCycle |
            // UnstableTemp comes out as the same pair.
            var newWarningType = WarningType.None;

            // HasFlag is true when every bit of the tested flag is set in warningType, so a
            // combined input is checked for each flag independently.
            if (warningType.HasFlag(MethodRunWarnings.AirInCycle))
            {
                newWarningType |= WarningType.AirInCycle;
            }

            if (warningType.HasFlag(MethodRunWarnings.AirInNeighbor))
            {
                newWarningType |= WarningType.AirInNeighbor;
            }

            if (warningType.HasFlag(MethodRunWarnings.AirInSensorgram))
            {
                newWarningType |= WarningType.AirInSensorgram;
            }

            if (warningType.HasFlag(MethodRunWarnings.UnstableTemp))
            {
                newWarningType |= WarningType.UnstableTemp;
            }

            return newWarningType;
        }

        public static ControlType ConvertInjectionControlType(MethodRunInjectionControlType controlType)
        {
            // Any other control type becomes default(ControlType), the enum's zero value, instead
            // of a named fallback.
            return controlType switch
            {
                MethodRunInjectionControlType.PositiveControl => ControlType.PositiveControl,
                MethodRunInjectionControlType.NegativeControl => ControlType.NegativeControl,
                MethodRunInjectionControlType.BlankControl => ControlType.BlankControl,
                _ => default(ControlType),
            };
        }

        public static ConcentrationUnitType ConvertConcentrationUnitType(MethodRunConcentrationUnit concentrationUnit)
        {
            // Twelve units map across, and an unlisted unit becomes ConcentrationUnitType.None.
            // Only the unit label changes: uM stays uM, and no value is rescaled.
            return concentrationUnit switch
            {
                MethodRunConcentrationUnit.uM => ConcentrationUnitType.uM,
                MethodRunConcentrationUnit.ug_per_ml => ConcentrationUnitType.ug_per_ml,
                MethodRunConcentrationUnit.g_per_l => ConcentrationUnitType.g_per_l,
                MethodRunConcentrationUnit.ng_per_ml => ConcentrationUnitType.ng_per_ml,
                MethodRunConcentrationUnit.mM => ConcentrationUnitType.mM,
                MethodRunConcentrationUnit.nM => ConcentrationUnitType.nM,
                MethodRunConcentrationUnit.mg_per_ml => ConcentrationUnitType.mg_per_ml,
                MethodRunConcentrationUnit.M => ConcentrationUnitType.M,
                MethodRunConcentrationUnit.pM => ConcentrationUnitType.pM,
                MethodRunConcentrationUnit.pg_per_ml => ConcentrationUnitType.pg_per_ml,
                MethodRunConcentrationUnit.Unit => ConcentrationUnitType.Unit,
                MethodRunConcentrationUnit.Percent => ConcentrationUnitType.Percent,
                _ => ConcentrationUnitType.None,
            };
        }

        public static StepPurposeType ConvertStepPurposeType(MethodRunStepPurpose stepPurpose)
        {
            // Nine purposes map across. Any other purpose returns StepPurposeType.None, so a new
            // purpose needs its own arm here to be stored as itself.
            return stepPurpose switch
            {
                MethodRunStepPurpose.Startup => StepPurposeType.Startup,
                MethodRunStepPurpose.Analysis => StepPurposeType.Analysis,
                MethodRunStepPurpose.SolventCorrection => StepPurposeType.SolventCorrection,
                MethodRunStepPurpose.RmaxControl => StepPurposeType.RmaxControl,
                MethodRunStepPurpose.ChannelNormalization => StepPurposeType.ChannelNormalization,
                MethodRunStepPurpose.Conditioning => StepPurposeType.Conditioning,
                MethodRunStepPurpose.General => StepPurposeType.General,
                MethodRunStepPurpose.Immobilization => StepPurposeType.Immobilization,
                MethodRunStepPurpose.Calibration => StepPurposeType.Calibration,
                _ => StepPurposeType.None,
            };
        }
    }
}
