/*
 * Builds the blank subtraction chart view model from an adjusted model. It wires in a caption, a
 * selection model over all of the model's curves, the menu creator and a point converter.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment.ViewModels;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment.BlankSubtraction;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.ReportPointAdjustment.BlankSubtraction
{
    public class BlankSubtractionChartViewModelFactory:  IReportPointAdjustmentChartViewModelFactory
    {
        public EvaluationPointChartViewModel CreateChartViewModel(AdjustedModelBase model, ChartSettingsViewModel settings, IChartMenuCreator menuCreator, IGxPFeature gxPFeature)
        {
            // The caption is created with false as its second argument. The converter lambda casts
            // each chart point through object to ReportPointPlotPointViewModel, so a point of any
            // other type throws InvalidCastException. The selection object it returns is that
            // point's report point curve model.
            return new BlankSubtractionChartViewModel(settings, new ChartCaptionViewModel(model.ChartCaptionModel, false, gxPFeature), new SelectableCurvesAdaptor(model.AllCurves), menuCreator, point => ((ReportPointPlotPointViewModel)(object) point).ReportPoint.CurveModel);
        }
    }
}
