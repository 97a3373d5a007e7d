/*
 * Builds the view models for five evaluation charts (samples, affinity, blanks, residuals and
 * references) from one KineticsAffinityModel. Each public method follows the same steps. It wraps
 * one curve collection of the model in a SelectableCurvesAdaptor and builds a context-menu creator
 * from that adaptor, the chart's marker assignments and a chart-specific data export. It then
 * builds a caption view model from the chart's caption model and passes all of these, with a
 * settings view model, to the chart view model. The private settings helpers pair each chart's
 * settings model with the same curve collection and set fixed axis titles and units. The last
 * constructor argument maps a chart item back to its underlying curve by casting.
 */
using System.Linq;
using Solrato.Platform20.Common.Export.File;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal class ChartViewModelFactory
    {
        /// <summary>
        /// The single adaptor instance is passed to both the menu creator and the chart, so both
        /// hold the same selection object.
        /// </summary>
        internal static EvaluationCurveChartViewModel CreateSampleChartViewModel(KineticsAffinityModel model)
        {
            SelectableCurvesAdaptor selectionAdapter
                = new SelectableCurvesAdaptor(model.SampleCurves);

            IChartMenuCreator chartMenuCreator
                = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(
                    model.SampleChartMarkerAssignments,
                    selectionAdapter,
                    new KineticChartDataExport(model));

            ChartCaptionViewModel chartCaptionViewModel
                = new ChartCaptionViewModel(model.SamplesChartCaptionModel, true, model.GxPFeature);

            // The selector casts each item to SampleChartCurve, so an item of any other type in
            // this chart throws InvalidCastException.
            return new EvaluationCurveChartViewModel(
                CreateSampleChartSettingsViewModel(model),
                chartCaptionViewModel,
                selectionAdapter,
                chartMenuCreator,
                curve => ((SampleChartCurve)curve).Curve);
        }

        /// <summary>
        /// Uses model.SampleCurves, the same collection as the sample chart, for selection and
        /// settings, but has its own marker assignments, caption model and export; its items must
        /// be AffinityPointViewModel points.
        /// </summary>
        internal static EvaluationPointChartViewModel CreateAffinityChartViewModel(KineticsAffinityModel model)
        {
            SelectableCurvesAdaptor selectionAdapter
                = new SelectableCurvesAdaptor(model.SampleCurves);

            // Unlike the other four charts, this call passes an explicitly empty sequence of extra
            // menu items to the menu factory.
            IChartMenuCreator chartMenuCreator
                = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(
                    model.AffinityChartMarkerAssignments,
                    selectionAdapter,
                    new AffinityChartDataExport(model),
                    Enumerable.Empty<Common.Resources.Components.MenuItemViewModel.IMenuItemViewModel>());
            
            ChartCaptionViewModel chartCaptionViewModel
                = new ChartCaptionViewModel(model.AffinityChartCaptionModel, true, model.GxPFeature);

            return new EvaluationPointChartViewModel(
                CreateAffinityChartSettingsViewModel(model),
                chartCaptionViewModel,
                selectionAdapter,
                chartMenuCreator,
                point => ((AffinityPointViewModel)point).Curve);
        }

        /// <summary>
        /// Built the same way as the sample chart, but on model.BlanksCurves and the blanks marker,
        /// caption and settings models; its items must be KinCurveForBlank.
        /// </summary>
        internal static EvaluationCurveChartViewModel CreateBlankChartViewModel(KineticsAffinityModel model)
        {
            SelectableCurvesAdaptor selectionAdapter
                = new SelectableCurvesAdaptor(model.BlanksCurves);

            IChartMenuCreator chartMenuCreator
                = ChartContextMenu.CreateChartMenuCreatorWithExcludeAndMarkers(
                    model.BlanksChartMarkerAssignments,
                    selectionAdapter,
                    new BlankChartDataExport(model));

            ChartCaptionViewModel chartCaptionViewModel
                = new ChartCaptionViewModel(model.BlanksChartCaptionModel, true, model.GxPFeature);

            return new EvaluationCurveChartViewModel(
                CreateBlanksChartSettingsViewModel(model),
                chartCaptionViewModel,
                selectionAdapter,
                chartMenuCreator,
                curve => ((KinCurveForBlank)curve).Curve);
        }

        internal static EvaluationCurveChartViewModel CreateResidualChartViewModel(KineticsAffinityModel model)
        {
            SelectableCurvesAdaptor selectionAdapter
                = new SelectableCurvesAdaptor(model.ResidualsChartCurves);

            // The residual and reference charts use CreateChartMenuCreator rather than
            // CreateChartMenuCreatorWithExcludeAndMarkers, still with their own marker assignments
            // and export.
            IChartMenuCreator chartMenuCreator
                = ChartContextMenu.CreateChartMenuCreator(
                    model.ResidualsChartMarkerAssignments,
                    selectionAdapter,
                    new ResidualChartDataExport(model));

            ChartCaptionViewModel chartCaptionViewModel
                = new ChartCaptionViewModel(model.ResidualsChartCaptionModel, true, model.GxPFeature);

            // Items of this chart must be ResidualCurveViewModel, or the selector throws
            // InvalidCastException.
            return new EvaluationCurveChartViewModel(
                CreateResidualsChartSettingsViewModel(model),
                chartCaptionViewModel,
                selectionAdapter,
                chartMenuCreator,
                curve => ((ResidualCurveViewModel)curve).Curve);
        }

        internal static EvaluationCurveChartViewModel CreateReferenceChartViewModel(KineticsAffinityModel model)
        {
            SelectableCurvesAdaptor selectionAdapter
                = new SelectableCurvesAdaptor(model.ReferencesChartCurves);

            IChartMenuCreator chartMenuCreator
                = ChartContextMenu.CreateChartMenuCreator(
                    model.ReferencesChartMarkerAssignments,
                    selectionAdapter,
                    new ReferenceChartDataExport(model));

            ChartCaptionViewModel chartCaptionViewModel
                = new ChartCaptionViewModel(model.ReferencesChartCaptionModel, true, model.GxPFeature);

            // Maps a reference curve to its ParentCurve rather than to a Curve property, unlike
            // the other charts.
            return new EvaluationCurveChartViewModel(
                CreateReferenceChartSettingsViewModel(model),
                chartCaptionViewModel,
                selectionAdapter,
                chartMenuCreator,
                curve => ((MachineLearning.ReferenceCurveViewModel)curve).ParentCurve);
        }

        /// <summary>
        /// The settings helpers differ only in settings model, curve collection and X axis. Every Y
        /// axis is relative response in RU, and every X axis is time in s except the affinity
        /// chart's.
        /// </summary>
        private static ChartSettingsViewModel CreateSampleChartSettingsViewModel(KineticsAffinityModel model)
        {
            return new ChartSettingsViewModel(
           model.SamplesChartSettingsModel,
           model.SampleCurves,
           model.GxPFeature) {YAxis = {Text = "Relative response", Unit = "RU"}, XAxis = {Text = "Time", Unit = "s"}};
        }

        /// <summary>
        /// This is the only chart that labels X as concentration in M, yet it still takes its
        /// curves from SampleCurves.
        /// </summary>
        private static ChartSettingsViewModel CreateAffinityChartSettingsViewModel(KineticsAffinityModel model)
        {
            return new ChartSettingsViewModel(
              model.AffinityChartSettingsModel,
              model.SampleCurves,
              model.GxPFeature) { YAxis = { Text = "Relative response", Unit = "RU" }, XAxis = { Text = "Concentration", Unit = "M" } };
        }

        private static ChartSettingsViewModel CreateBlanksChartSettingsViewModel(KineticsAffinityModel model)
        {
            return new ChartSettingsViewModel(
            model.BlanksChartSettingsModel,
            model.BlanksCurves,
            model.GxPFeature) { YAxis = { Text = "Relative response", Unit = "RU" }, XAxis = { Text = "Time", Unit = "s" } };
        }

        private static ChartSettingsViewModel CreateResidualsChartSettingsViewModel(KineticsAffinityModel model)
        {
            return new ChartSettingsViewModel(
             model.ResidualsChartSettingsModel,
             model.ResidualsChartCurves,
             model.GxPFeature) { YAxis = { Text = "Relative response", Unit = "RU" }, XAxis = { Text = "Time", Unit = "s" } };
        }

        private static ChartSettingsViewModel CreateReferenceChartSettingsViewModel(KineticsAffinityModel model)
        {
            return new ChartSettingsViewModel(
            model.ReferencesChartSettingsModel,
            model.ReferencesChartCurves,
            model.GxPFeature) { YAxis = { Text = "Relative response", Unit = "RU" }, XAxis = { Text = "Time", Unit = "s" } };
        }
    }

}
