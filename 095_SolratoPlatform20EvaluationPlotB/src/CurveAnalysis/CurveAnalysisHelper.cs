/*
 * Connects the curve analysis settings to the plot table and the axis handler, which are supplied
 * together through SetCurveAnalysisProviderConnections. Inclusion changes rebuild the analysis
 * model. A reset switches the analysis off and removes the normalized column.
 */
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;


namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis
{
    public class CurveAnalysisHelper : ICurveAnalysisHelper, IPlotGroupingModelCallback
    {
        private CurveAnalysisSettingsModel _curveAnalysisSettingsModel;
        private PlotTableModel _tableModel;
        private PlotAxisActionHandler _axisActionHandler;

        public void SetCurveAnalysisProviderConnections(
            CurveAnalysisSettingsModel curveAnalysisSettingsModel, 
            PlotTableModel tableModel,
            PlotAxisActionHandler axisActionHandler)
        {
            _curveAnalysisSettingsModel = curveAnalysisSettingsModel;
            _tableModel = tableModel;
            _axisActionHandler = axisActionHandler;
        }

        public void ResetCurveAnalysisMode()
        {
            // Returns early when no settings are connected or the analysis is inactive, so the
            // table and axes stay untouched.
            if (_curveAnalysisSettingsModel == null || _curveAnalysisSettingsModel.IsCurveAnalysisActive == false)
            {
                return;
            }
            _curveAnalysisSettingsModel?.ResetCurveAnalysisMode();
            RemoveNormalizedColumn();
        }

        public void IncludedChanged()
        {
            UpdateCurveAnalysisModel();
        }

        public void UpdateCurveAnalysisModel()
        {
            // Requires SetCurveAnalysisProviderConnections to have run first; there is no null
            // check here.
            _curveAnalysisSettingsModel.UpdateCurveAnalysisModel();
        }

        private void RemoveNormalizedColumn()
        {
            // The null-conditional calls skip a table or axis handler that was not supplied.
            _tableModel?.RemoveCurveAnalysisColumn();
            _axisActionHandler?.ApplyBasedCurvePointSourceIfNormalized();
        }
    }
}
