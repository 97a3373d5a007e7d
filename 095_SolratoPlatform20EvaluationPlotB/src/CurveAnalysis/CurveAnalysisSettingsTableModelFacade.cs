/*
 * Exposes a curve analysis model to the settings table view by passing each setting and table
 * straight through to it, and adds the GxP feature's lock state. Normalizing through this facade
 * updates the model's data and also tells the plot axis handler whether normalized mode is on, so
 * the axes match the analysis. Setting Adjust only stores the value and runs no update.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis.TableColumns;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public class CurveAnalysisSettingsTableModelFacade : ICurveAnalysisSettingsTableModelFacade
    {
        private readonly ICurveAnalysis _curveAnalysisModel;
        private readonly PlotAxisActionHandler _axisActionHandler;
        private readonly IGxPFeature _gxPFeature;

        public CurveAnalysisSettingsTableModelFacade(
            ICurveAnalysis curveAnalysisModel,
            PlotAxisActionHandler axisActionHandler,
            IGxPFeature gxPFeature)
        {
            _curveAnalysisModel = curveAnalysisModel;
            _axisActionHandler = axisActionHandler;
            _gxPFeature = gxPFeature;
        }

        /// <summary>
        /// The lock state comes from the GxP feature, not from the analysis model.
        /// </summary>
        public bool IsLocked => _gxPFeature.IsLocked;

        public bool IsLockable => _gxPFeature.IsLockable;

        public NormalizationType Adjust
        {
            get => _curveAnalysisModel.Normalize;
            set => _curveAnalysisModel.Normalize = value;
        }

        public bool IndividualFit
        {
            get => _curveAnalysisModel.IndividualFit;
            set => _curveAnalysisModel.IndividualFit = value;
        }

        public RelativePotencyType RelativePotencyType
        {
            get => _curveAnalysisModel.RelativePotencyType;
            set => _curveAnalysisModel.RelativePotencyType = value;
        }

        public bool CommonFit
        {
            get => _curveAnalysisModel.CommonFit;
            set => _curveAnalysisModel.CommonFit = value;
        }

        public CurveAnalysisTableModel SettingsTable => _curveAnalysisModel.SettingsTable;

        public IReadOnlyCollection<CurveAnalysisGroupModelBase> Groups => _curveAnalysisModel.Groups;

        public CurveAnalysisTableModel ResultTable => _curveAnalysisModel.ResultTable;

        public IEnumerable<CurveAnalysisResultModelBase> AllResults => _curveAnalysisModel.AllResults;

        public IEnumerable<ICurveAnalysisColumn> ResultColumns => _curveAnalysisModel.ResultColumns;

        public CurveAnalysisTabType SelectedTableTab
        {
            get => _curveAnalysisModel.SelectedTableTab;
            set => _curveAnalysisModel.SelectedTableTab = value;
        }

        public void Normalize(NormalizationType normalizationType)
        {
            _curveAnalysisModel.NormalizeAndUpdate(normalizationType);
            // The axis handler gets true only for Normalized; any other type passes false.
            _axisActionHandler.Normalize(normalizationType == NormalizationType.Normalized);
        }

        public void DeselectAllGroups()
        {
            // The selected groups are copied into a list before any flag is changed, which also
            // makes List.ForEach available. When no group is selected, nothing is touched.
            var selected = _curveAnalysisModel.Groups.Where(g => g.IsSelected).ToList();
            if (!selected.Any())
                return;

            selected.ForEach(r => r.IsSelected = false);
        }

        /// <summary>
        /// Rebuilds both tables from the current group results.
        /// </summary>
        public void UpdateTables() => _curveAnalysisModel.UpdateTables();
    }
}
