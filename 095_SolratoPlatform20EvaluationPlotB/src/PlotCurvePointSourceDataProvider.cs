/*
 * Holds the settings and models that plot curve point sources read. Five of them are fixed in the
 * constructor. The axis settings are attached later through ConnectPlotChartAxisSettings.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.PlotCurvePointSource;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.ReportPointAdjustment;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models
{
    public class PlotCurvePointSourceDataProvider
    {
        public BoundariesSettings BoundariesSettings { get; }
        /// <summary>
        /// This property and CurrentXAxisValues return the same PlotChartAxisSettings object
        /// through two interfaces, so both are null until ConnectPlotChartAxisSettings has been
        /// called.
        /// </summary>
        public ICurrentLeftAxisValues CurrentAxisValues => _axisSettings;
        public IAllCurvesCallback AllCurvesCallback { get; }

        public ICurrentXValues CurrentXAxisValues => _axisSettings;
        public CurveAnalysisSettingsModel CurveAnalysisSettingsModel { get; }
        public ReportPointAdjustmentModel ReportPointAdjustmentModel { get; }
        public BlsMachineLearningModel MachineLearningModel { get; }

        /// <summary>
        /// The only mutable member; each connect call replaces it.
        /// </summary>
        private PlotChartAxisSettings _axisSettings;

        public PlotCurvePointSourceDataProvider(BoundariesSettings boundariesSettings, IAllCurvesCallback allCurvesCallback, CurveAnalysisSettingsModel curveAnalysisSettingsModel, ReportPointAdjustmentModel reportPointAdjustmentModel, BlsMachineLearningModel machineLearningModel)
        {
            BoundariesSettings = boundariesSettings;
            AllCurvesCallback = allCurvesCallback;
            CurveAnalysisSettingsModel = curveAnalysisSettingsModel;
            ReportPointAdjustmentModel = reportPointAdjustmentModel;
            MachineLearningModel = machineLearningModel;
        }

        /// <summary>
        /// Must be called before CurrentAxisValues or CurrentXAxisValues are read. Calling it again
        /// swaps the settings that both of them return.
        /// </summary>
        public void ConnectPlotChartAxisSettings(PlotChartAxisSettings axisSettings)
        {
            _axisSettings = axisSettings;
        }
    }
}
