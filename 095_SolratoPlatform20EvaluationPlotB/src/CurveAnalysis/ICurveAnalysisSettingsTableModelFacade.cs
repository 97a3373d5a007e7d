/*
 * Narrow view of a curve analysis for its settings and result tables. It exposes groups, fit
 * flags, adjust and relative potency types, results and the selected tab, plus table updates,
 * normalization and deselecting all groups.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;
using curves = Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using tableColumns = Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public interface ICurveAnalysisSettingsTableModelFacade
    {
        tableColumns.CurveAnalysisTableModel SettingsTable { get; }
        IReadOnlyCollection<CurveAnalysisGroupModelBase> Groups { get; }
        bool IndividualFit { get; set; }
        NormalizationType Adjust { get; set; }
        RelativePotencyType RelativePotencyType { get; set; }
        bool CommonFit { get; set; }

        void UpdateTables();
        tableColumns.CurveAnalysisTableModel ResultTable { get; }
        IEnumerable<CurveAnalysisResultModelBase> AllResults { get; }
        IEnumerable<ICurveAnalysisColumn> ResultColumns { get; }

        CurveAnalysisTabType SelectedTableTab { get; set; }
        /// <summary>
        /// Both lock flags are read-only here; this contract offers no way to change the lock.
        /// </summary>
        bool IsLocked { get;  }
        bool IsLockable { get; }

        void Normalize(NormalizationType normalizationType);
        void DeselectAllGroups();
    }
}
