/*
 * Adjusts the sort order of each formula-based axis column in a template for single-channel
 * evaluation. Channel entries are removed from the sort order, and only if at least one was
 * removed, a CycleId entry placed before a FlowCell entry is swapped with it so flow cell sorts
 * first. Sources that are not formula sources are left untouched.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.Template
{
    internal class AxisSettingsTemplateModifier
    {
        internal static void UpdateAllSelectedFormulasForColumns(AxisSettingsTemplateModel templateModel)
        {
            UpdateFormulasForSingleChannelEvaluation(templateModel.SelectedLeftYColumnId);
            UpdateFormulasForSingleChannelEvaluation(templateModel.SelectedRightYColumnId);
            UpdateFormulasForSingleChannelEvaluation(templateModel.SelectedXColumnId);
            UpdateFormulasForSingleChannelEvaluation(templateModel.SelectedChByChColumnId);
        }

        private static void UpdateFormulasForSingleChannelEvaluation(CurveSourceEntity source)
        {
            if (source is FormulaPointSourceEntity formulaPointSourceEntity)
            {
                var sortOrder = formulaPointSourceEntity.SortOrder;
                // RemoveAll returns the number removed; when no Channel entry was present, the
                // sort order is left exactly as it was, including the CycleId/FlowCell order.
                if (sortOrder.RemoveAll((SortOrderEntity s) => IsSourceOfType(s, GeneralVariableTypeDal.Channel)) != 0)
                {
                    var cycleIdIndex = sortOrder.FindIndex((SortOrderEntity s) => IsSourceOfType(s, GeneralVariableTypeDal.CycleId));
                    var flowCellIndex = sortOrder.FindIndex((SortOrderEntity s) => IsSourceOfType(s, GeneralVariableTypeDal.FlowCell));
                    // Needs both entries present (FindIndex gives -1 when absent) and swaps only
                    // when CycleId comes first, so running the method again is harmless.
                    if (cycleIdIndex > -1 && flowCellIndex > -1 && cycleIdIndex < flowCellIndex)
                    {
                        var flowCellEntry = sortOrder[flowCellIndex];
                        var cycleIdEntry = sortOrder[cycleIdIndex];
                        sortOrder[cycleIdIndex] = flowCellEntry;
                        sortOrder[flowCellIndex] = cycleIdEntry;
                    }
                }
            }
        }

        private static bool IsSourceOfType(SortOrderEntity s, GeneralVariableTypeDal t)
        {
            return IsColumnOfType(s.Source, t);
        }

        private static bool IsColumnOfType(object column, GeneralVariableTypeDal t)
        {
            // A null source or any non-general-variable source fails the pattern match and counts
            // as not matching.
            return column is GeneralVariableSourceEntity generalVariableSourceEntity && generalVariableSourceEntity.VariableType == t;
        }
    }
}
