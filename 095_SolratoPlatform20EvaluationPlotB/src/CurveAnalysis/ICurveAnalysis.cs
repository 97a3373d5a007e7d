/*
 * Contract for a curve analysis. It takes grouped data through Update or UpdateAfterNewData,
 * updates after excludes change, and gives per-curve values, evaluations and common-slope
 * evaluations as nullable doubles. It publishes results, result columns, groups, a fit message,
 * and result and settings tables. Normalization, relative potency type, common and individual fit
 * flags and the selected tab can all be set.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using curveAnalysisTable = Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public interface ICurveAnalysis
    {
        NormalizationType Normalize { get; set; }
        RelativePotencyType RelativePotencyType { get; set; }
        /// <summary>
        /// ValueFor, EvaluateFor and EvaluateCommonSlopeFor return null where an implementation has
        /// no value for the curve.
        /// </summary>
        double? ValueFor(ICurveModel curve);
        void Update(IEnumerable<CurveAnalysisGroupData> data);
        void UpdateAfterExcludeChanged();
        void UpdateAfterNewData(IEnumerable<CurveAnalysisGroupData> data);
        void UpdateTables();
        IEnumerable<CurveAnalysisResultModelBase> AllResults { get; }
        IEnumerable<ICurveAnalysisColumn> ResultColumns { get; }
        double? EvaluateFor(ICurveModel curve);
        double? EvaluateCommonSlopeFor(ICurveModel curve);
        /// <summary>
        /// Takes the normalization type as an argument, separate from the Normalize property
        /// setter.
        /// </summary>
        void NormalizeAndUpdate(NormalizationType normalize);
        CurveAnalysisMissingData FitMessage { get; }

        curveAnalysisTable.CurveAnalysisTableModel ResultTable { get; }
        curveAnalysisTable.CurveAnalysisTableModel SettingsTable { get; }

        bool CommonFit { get; set; }
        bool IndividualFit { get; set; }
        CurveAnalysisTabType SelectedTableTab { get; set; }

        IReadOnlyCollection<CurveAnalysisGroupModelBase> Groups { get; }
        string Name { get; }
    }
}
