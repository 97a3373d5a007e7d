/*
 * Forwards axis-change notifications from the axis view models to
 * PlotViewModel.OnAxisSettingsChanged, always asking for the current report point columns to be
 * added to the table. The two classes differ only in the left-axis flag they pass. With that flag
 * set, the plot view model also refreshes the adjustment heading type and reruns
 * channel-by-channel grouping or curve-analysis handling before it refreshes the table, chart and
 * thumbnails.
 */
using System.Windows;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.Export;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table;
using Solrato.Platform20.Evaluation.PlotBusiness;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotPresentation.Utilities;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Chart;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.ColumnCalculator.Models;

#pragma warning disable 618


namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    #region --- Internal Class - AxisSettingsCallback

    /// <summary>
    /// SetupAxisSettings gives this callback to the bottom and right axes, so a change there
    /// updates columns and the chart without the left-axis handling.
    /// </summary>
    internal class AxisSettingsCallback : IAxisChangedCallback
    {
        private readonly PlotViewModel _plotViewModel;
        public AxisSettingsCallback(PlotViewModel plotViewModel)
        {
            _plotViewModel = plotViewModel;
        }

        public void SettingChanged()
        {
            _plotViewModel.OnAxisSettingsChanged(false, AddColumnsStatus.AddColumnsToTable);
        }
    }

    /// <summary>
    /// Only the left axis gets this callback, because its column drives the response type, grouping
    /// and curve analysis.
    /// </summary>
    internal class LeftAxisSettingsCallback : IAxisChangedCallback
    {
        private readonly PlotViewModel _plotViewModel;
        public LeftAxisSettingsCallback(PlotViewModel plotViewModel)
        {
            _plotViewModel = plotViewModel;
        }

        public void SettingChanged()
        {
            _plotViewModel.OnAxisSettingsChanged(true, AddColumnsStatus.AddColumnsToTable);
        }
    }
    #endregion
}
