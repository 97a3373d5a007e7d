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
        /// One entry for each inject type that has a stored counterpart of the same name.
        /// </summary>
        private static readonly Dictionary<MethodRunInjectType, InjectionType> MethodRunInjectTypeToInjectTypeMap = new Dictionary<MethodRunInjectType, InjectionType>
        {
            { MethodRunInjectType.StartSystematicApproach, InjectionType.StartSystematicApproach },
            { MethodRunInjectType.StartUserProgrammedLongSelfRegeneration, InjectionType.StartUserProgrammedLongSelfRegeneration },
            { MethodRunInjectType.StartUserProgrammedShortSelfRegeneration, InjectionType.StartUserProgrammedShortSelfRegeneration },
            { MethodRunInjectType.StartAssistedCapture, InjectionType.StartAssistedCapture },
            { MethodRunInjectType.Inject, InjectionType.Inject },
            { MethodRunInjectType.StartManualInject, InjectionType.StartManualInject },
            { MethodRunInjectType.StartManualInjectWithCarryover, InjectionType.StartManualInjectWithCarryover },
            { MethodRunInjectType.StartProgrammedInject, InjectionType.StartProgrammedInject },
            { MethodRunInjectType.StartAutoInjectWithCarryover, InjectionType.StartAutoInjectWithCarryover },
            { MethodRunInjectType.StartAutoInject, InjectionType.StartAutoInject },
            { MethodRunInjectType.StartSystematicApproachWithCarryover, InjectionType.StartSystematicApproachWithCarryover },
            { MethodRunInjectType.StartUserProgrammedLongSelfRegenerationWithCarryover, InjectionType.StartUserProgrammedLongSelfRegenerationWithCarryover },
            { MethodRunInjectType.StartUserProgrammedShortSelfRegenerationWithCarryover, InjectionType.StartUserProgrammedShortSelfRegenerationWithCarryover },
            { MethodRunInjectType.StartAssistedCaptureWithCarryover, InjectionType.StartAssistedCaptureWithCarryover },
            { MethodRunInjectType.StartAutoInjectionRegeneration, InjectionType.StartAutoInjectionRegeneration },
            { MethodRunInjectType.StartAutoInjectionRegenerationWithCarryover, InjectionType.StartAutoInjectionRegenerationWithCarryover },
            { MethodRunInjectType.StartUserProgrammedCombinedRegeneration, InjectionType.StartUserProgrammedCombinedRegeneration },
            { MethodRunInjectType.StartUserProgrammedCombinedRegenerationWithCarryover, InjectionType.StartUserProgrammedCombinedRegenerationWithCarryover },
            { MethodRunInjectType.StartAutoInjectionCombinedRegeneration, InjectionType.StartAutoInjectionCombinedRegeneration }
        };

        /// <summary>
        /// Inject types missing from the table become BlockedInject, so a new MethodRunInjectType
        /// needs an entry here to be stored as itself.
        /// </summary>
        public static InjectionType ConvertInjectType(MethodRunInjectType injectType)
        {
            return MethodRunInjectTypeToInjectTypeMap.TryGetValue(injectType, out var dalInjectType) ? dalInjectType : InjectionType.BlockedInject;
        }

        /// <summary>
        /// Only the four listed flags carry over; any other MethodRunWarnings bits are dropped, and
        /// a value with none of them gives None.
        /// </summary>
        public static WarningType ConvertWarningType(MethodRunWarnings warningType)
        {
            var newWarningType = WarningType.None;

            if (warningType.HasFlag(MethodRunWarnings.FlowRateMax))
            {
                newWarningType |= WarningType.FlowRateMax;
            }

            if (warningType.HasFlag(MethodRunWarnings.Pressure))
            {
                newWarningType |= WarningType.Pressure;
            }

            if (warningType.HasFlag(MethodRunWarnings.Temperature))
            {
                newWarningType |= WarningType.Temperature;
            }

            if (warningType.HasFlag(MethodRunWarnings.Leakage))
            {
                newWarningType |= WarningType.Leakage;
            }

            return newWarningType;
        }

        public static ControlType ConvertInjectionControlType(MethodRunInjectionControlType controlType)
        {
            return controlType switch
            {
                MethodRunInjectionControlType.PositiveControl => ControlType.PositiveControl,
                MethodRunInjectionControlType.NegativeControl => ControlType.NegativeControl,
                MethodRunInjectionControlType.NoControl => ControlType.NoControl,
                _ => default(ControlType),
            };
        }

        public static ConcentrationUnitType ConvertConcentrationUnitType(MethodRunConcentrationUnit concentrationUnit)
        {
            return concentrationUnit switch
            {
                MethodRunConcentrationUnit.Percent => ConcentrationUnitType.Percent,
                MethodRunConcentrationUnit.Ng_per_ul => ConcentrationUnitType.Ng_per_ul,
                MethodRunConcentrationUnit.Micro_g_per_ml => ConcentrationUnitType.Micro_g_per_ml,
                MethodRunConcentrationUnit.Mg_per_L => ConcentrationUnitType.Mg_per_L,
                MethodRunConcentrationUnit.Mg_per_ml => ConcentrationUnitType.Mg_per_ml,
                MethodRunConcentrationUnit.Fmol_per_ul => ConcentrationUnitType.Fmol_per_ul,
                MethodRunConcentrationUnit.Micro_mol_per_L => ConcentrationUnitType.Micro_mol_per_L,
                MethodRunConcentrationUnit.Nmol_per_ul => ConcentrationUnitType.Nmol_per_ul,
                MethodRunConcentrationUnit.Pgr_per_ul => ConcentrationUnitType.Pgr_per_ul,
                MethodRunConcentrationUnit.Picomol_per_ul => ConcentrationUnitType.Picomol_per_ul,
                MethodRunConcentrationUnit.RU => ConcentrationUnitType.RU,
                MethodRunConcentrationUnit.Mol_per_ul => ConcentrationUnitType.Mol_per_ul,
                MethodRunConcentrationUnit.Milli_mol_per_L => ConcentrationUnitType.Milli_mol_per_L,
                MethodRunConcentrationUnit.FactorM => ConcentrationUnitType.FactorM,
                MethodRunConcentrationUnit.Unknown => ConcentrationUnitType.Unknown,
                _ => ConcentrationUnitType.Unknown,
            };
        }

        public static StepPurposeType ConvertStepPurposeType(MethodRunStepPurpose stepPurpose)
        {
            return stepPurpose switch
            {
                MethodRunStepPurpose.Standby => StepPurposeType.Standby,
                MethodRunStepPurpose.Prime => StepPurposeType.Prime,
                MethodRunStepPurpose.EvaluationSpike => StepPurposeType.EvaluationSpike,
                MethodRunStepPurpose.Setup => StepPurposeType.Setup,
                MethodRunStepPurpose.Finish => StepPurposeType.Finish,
                MethodRunStepPurpose.Experimental => StepPurposeType.Experimental,
                MethodRunStepPurpose.Calibration => StepPurposeType.Calibration,
                MethodRunStepPurpose.SampleStabilization => StepPurposeType.SampleStabilization,
                MethodRunStepPurpose.Wash => StepPurposeType.Wash,
                MethodRunStepPurpose.Unspecified => StepPurposeType.Unspecified,
                _ => StepPurposeType.Unspecified,
            };
        }
    }
}
