using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.RmaxLigandDecay
{
    /// <summary>
    /// Factory calls to create all the ViewModels needed for an Rmax against Ligand Decay chart. 
    /// </summary>
    public class RmaxLigandDecayChartViewModelFactory : IReportPointAdjustmentChartViewModelFactory
    {
        /// <summary>
        /// Creates a new chart view model.
        /// </summary>
        /// <param name="model">AdjustedModel class implementer.</param>
        /// <param name="settings">UI position/window dimensions settings.</param>
        /// <param name="menuCreator">Chart Menu Creator.</param>
        /// <param name="gxPFeature">GxPFeature class impelementer.</param>
        /// <returns>A new EvaluationPointChartViewModel.</returns>
        public EvaluationPointChartViewModel CreateChartViewModel(AdjustedModelBase model, ChartSettingsViewModel settings, IChartMenuCreator menuCreator, IGxPFeature gxPFeature)
        {
            // The converter casts each chart point to ReportPointPlotPointViewModel, so any other
            // point type throws; the selected item is the point's curve, matching what
            // SelectableCurvesAdaptor holds for the curves of the model.
            return new RmaxLigandDecayChartViewModel(settings, new ChartCaptionViewModel(model.ChartCaptionModel, false, gxPFeature), new SelectableCurvesAdaptor(model.AllCurves), menuCreator, p => ((ReportPointPlotPointViewModel)p).ReportPoint.CurveModel);
        }
    }
}
