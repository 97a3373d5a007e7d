using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.SensorgramAnalytes;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models
{
    /// <summary>
    /// Maps injection grouping choices to curve-filter sections; a choice without an entry has no
    /// matching section.
    /// </summary>
    internal static class InjectionGroupingChoiceTypeToCurveFilterSectionTypeConverter
    {
        /// <summary>
        /// Check this before converting, because the conversion throws KeyNotFoundException for an
        /// unmapped choice.
        /// </summary>
        internal static bool IsConvertableInjectionGroupingChoiceToCurveFilterSectionType(GroupingChoiceType groupingChoiceType)
        {
            return InjectionCurveFilterSectionTypeDictionary.ContainsKey(groupingChoiceType);
        }

        internal static CurveFilterSectionType ConvertInjectionGroupingChoiceToCurveFilterSectionType(GroupingChoiceType groupingChoiceType)
        {
            // The indexer throws for an unmapped choice instead of returning a default section.
            return InjectionCurveFilterSectionTypeDictionary[groupingChoiceType];
        }

        /// <summary>
        /// The keys must stay unique, since a collection initializer calls Add and a duplicate key
        /// throws when the type is first used. Some names differ between the two sides: Dilution
        /// maps to the concentration section, CycleID to the concentration series section and Name
        /// to the injection name section, so check both sides when adding an entry.
        /// </summary>
        private static readonly Dictionary<GroupingChoiceType, CurveFilterSectionType> InjectionCurveFilterSectionTypeDictionary = new()
        {
            { GroupingChoiceType.FlowRate, CurveFilterSectionType.Already_Exists_FlowRate },
            { GroupingChoiceType.Dilution, CurveFilterSectionType.Already_Exists_Concentration },
            { GroupingChoiceType.ConcentrationUnit, CurveFilterSectionType.Already_Exists_ConcentrationUnit },
            { GroupingChoiceType.InteractionTime, CurveFilterSectionType.Already_Exists_InteractionTime },
            { GroupingChoiceType.Epitope, CurveFilterSectionType.Already_Exists_Epitope },
            { GroupingChoiceType.Ligand, CurveFilterSectionType.Already_Exists_Ligand },
            { GroupingChoiceType.Analyte, CurveFilterSectionType.Already_Exists_Analyte },
            { GroupingChoiceType.BaseContainer, CurveFilterSectionType.Already_Exists_SampleBaseContainer },
            { GroupingChoiceType.VAlveNumber, CurveFilterSectionType.Already_Exists_ValveNumber },
            { GroupingChoiceType.StateId, CurveFilterSectionType.Already_Exists_State },
            { GroupingChoiceType.UserDefinedVariableId, CurveFilterSectionType.Already_Exists_UserVariable },
            { GroupingChoiceType.CarrierID, CurveFilterSectionType.Already_Exists_Carrier },
            { GroupingChoiceType.Label, CurveFilterSectionType.Already_Exists_Label },
            { GroupingChoiceType.ReplicateNo, CurveFilterSectionType.Already_Exists_ReplicateNo },
            { GroupingChoiceType.CycleID, CurveFilterSectionType.Already_Exists_ConcentrationSeriesID },
            { GroupingChoiceType.Alias, CurveFilterSectionType.Already_Exists_Alias },
            { GroupingChoiceType.Name, CurveFilterSectionType.Already_Exists_InjectionName },
            { GroupingChoiceType.RunID, CurveFilterSectionType.Already_Exists_RunId},
            { GroupingChoiceType.LigandPlate, CurveFilterSectionType.Already_Exists_LigandPlate},
            { GroupingChoiceType.PlateLocation, CurveFilterSectionType.Already_Exists_PlateLocation},
            { GroupingChoiceType.AnalyteConcentration, CurveFilterSectionType.Already_Exists_AnalyteConcentration},
            { GroupingChoiceType.AnalyteConcentrationLog, CurveFilterSectionType.Already_Exists_AnalyteConcentrationLog},
            { GroupingChoiceType.AnalyteConcentrationUnit, CurveFilterSectionType.Already_Exists_AnalyteConcentrationUnit},
            { GroupingChoiceType.DryRun, CurveFilterSectionType.Already_Exists_DryRun},
            { GroupingChoiceType.ContactTime, CurveFilterSectionType.Already_Exists_ContactTime},
            { GroupingChoiceType.DissociationTime, CurveFilterSectionType.Already_Exists_DissociationTime},
            { GroupingChoiceType.SampleType, CurveFilterSectionType.Already_Exists_SampleType},
            { GroupingChoiceType.Temperature, CurveFilterSectionType.Already_Exists_Temperature},
            { GroupingChoiceType.Channel, CurveFilterSectionType.Already_Exists_Channel},
            { GroupingChoiceType.FlowCell, CurveFilterSectionType.Already_Exists_FlowCell},
            { GroupingChoiceType.MolecularWeight, CurveFilterSectionType.Already_Exists_MolecularWeight},
            { GroupingChoiceType.Chip, CurveFilterSectionType.Already_Exists_Chip},
            { GroupingChoiceType.Position, CurveFilterSectionType.Already_Exists_Position}
        };
    }
}
