/*
 * Two chart view models each plot one point per series from fitted global parameters. The affinity
 * model plots KD against the series number. The kinetic model plots ka against kd. Each
 * constructor sets axis titles, units and tick label providers. It then hands legend building to
 * an OnOffColorByLegend, which reads a list of distinct values from the shared color-by view
 * model. Axis units come from the fit template parameters of visible and hidden series, and
 * UpdateUnits repeats that lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ChartExport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.OnOffRateMap
{
    /// <summary>
    /// Pairs one color-by value with the keys of the source groups that carry it; both are stored
    /// as passed in.
    /// </summary>
    public class ColorByValueWithSourceGroups
    {
        public object Value { get; }

        public List<string> SourceGroupKeys { get; }

        public ColorByValueWithSourceGroups(object value, List<string> sourceGroupKeys)
        {
            Value = value;
            SourceGroupKeys = sourceGroupKeys;
        }
    }

    public class AffinityOnOffRateViewModel : OnOffRateViewModelBase
    {
        /// <summary>
        /// Serves as the y-axis title, the fitted parameter read for each point and the template
        /// parameter whose unit labels the axis.
        /// </summary>
        private const string YAxisParameterName = "KD";

        private OnOffColorByLegend ColorByLegend { get; }

        public AffinityOnOffRateViewModel(OnOffRateModel model, DataLabelsModel dataLabelsModel,
            CurveMarkerAssignmentModel curveMarkerAssignmentModel, SeriesModelSelection seriesModelSelection,
            AcceptanceModel acceptanceModel, OnOffColorByViewModel colorByViewModel, IGxPFeature gxPFeature, ISeriesModelProvider seriesModelProvider) :
            base(model, dataLabelsModel, curveMarkerAssignmentModel,
             seriesModelSelection, acceptanceModel, colorByViewModel, model.AffinityChartSettingsModel,
             model.AffinityChartCaptionModel, new AffinityOnOffRateChartDataExport(model), gxPFeature, seriesModelProvider)
        {
            ChartSettings.YAxis.Text = YAxisParameterName;
            ChartSettings.YAxis.Unit = this.GetUnit(YAxisParameterName);
            ChartSettings.YAxis.MajorTickLabelProvider = new ScientificTickLabelProvider();
            ChartSettings.XAxis.Text = "Sample";
            ChartSettings.XAxis.Unit = "";
            ChartSettings.XAxis.MajorTickLabelProvider = new EvaluationChartLabelProvider(true, CultureInfo.CurrentCulture);
            // The lambda is read again on each legend update, so the legend sees the current
            // distinct affinity values rather than a list captured at construction.
            ColorByLegend = new OnOffColorByLegend(ColorByViewModel, this, () => ColorByViewModel.DistinctAffinityValues);
        }

        protected override Point? CreatePoint(int seriesNumber, SeriesModel model)
        {           
            // The x coordinate is the series number supplied by the caller, so points are spread
            // by position; a missing fitted KD value makes this return null for that series.
            var affinity = model.CurrentFitModelAffinity.GetGlobalParameterValue(YAxisParameterName, FittedParameterType.Value);
            return affinity == null ? null : new Point(seriesNumber, affinity.Value);
        }

        protected override bool FitExists(SeriesModel seriesModel)
        {
            return seriesModel.FitExistsAffinity;
        }

        private string GetUnit(string paramName)
        {
            // Gathers each template parameter whose name matches exactly (case-sensitive) across
            // all series, drops duplicates and takes the first unit; yields null when there are no
            // series or no match.
            return Model.VisibleAndHiddenSeriesModels.SelectMany(s => s.CurrentFitModelAffinity.Settings.TemplateParameters.Where(p => p.Name.Equals(paramName))).Distinct().Select(p => p.Unit).FirstOrDefault();
        }

        protected override void UpdateUnits()
        {
            ChartSettings.YAxis.Unit = this.GetUnit(YAxisParameterName);
        }

        internal override void UpdateChartCaption()
        {
            CaptionViewModel.UpdateCaption();   
        }

        public override void UpdateLegend()
        {
            ColorByLegend.Update();
        }

        /// <summary>
        /// Exposes the legend's mapping from group keys to legend keys for code that colors the
        /// points.
        /// </summary>
        public CurveKeyToLegendKeyMap GroupKeyToLegendKeyMap => ColorByLegend.GroupKeyToLegendKeyMap;

        protected override string CreateToolTip(SeriesModel series)
        {
            return SeriesTooltipBuilder.AffinityOnOffRateName(series);
        }
    }

    public class KineticOnOffRateViewModel : OnOffRateViewModelBase
    {
        /// <summary>
        /// Both names are matched case-sensitively in GetUnit, so "ka" and "kd" stay distinct
        /// parameters.
        /// </summary>
        private const string YAxisParameterName = "ka";
        private const string XAxisParameterName = "kd";

        private OnOffColorByLegend ColorByLegend { get; }

        public KineticOnOffRateViewModel(OnOffRateModel model, DataLabelsModel dataLabelsModel,
            CurveMarkerAssignmentModel curveMarkerAssignmentModel, SeriesModelSelection seriesModelSelection,
            AcceptanceModel acceptanceModel, OnOffColorByViewModel colorByViewModel, IGxPFeature gxPFeature, ISeriesModelProvider seriesModelProvider) :
            base(model, dataLabelsModel, curveMarkerAssignmentModel,
             seriesModelSelection, acceptanceModel, colorByViewModel, model.KineticChartSettingsModel,
             model.KineticChartCaptionModel, new KineticsOnOffRateChartDataExport(model), gxPFeature, seriesModelProvider)
        {
            ChartSettings.YAxis.Text = "On-rate, ka";
            ChartSettings.YAxis.Unit = this.GetUnit(YAxisParameterName);
            ChartSettings.YAxis.MajorTickLabelProvider = new ScientificTickLabelProvider();
            ChartSettings.XAxis.Text = "Off-rate, kd";
            ChartSettings.XAxis.Unit = this.GetUnit(XAxisParameterName);
            ChartSettings.XAxis.MajorTickLabelProvider = new ScientificTickLabelProvider();
            // Same pattern as the affinity chart, but fed with the kinetic distinct values.
            ColorByLegend = new OnOffColorByLegend(ColorByViewModel, this, () => ColorByViewModel.DistinctKineticValues);
        }

        protected override Point? CreatePoint(int seriesNumber, SeriesModel model)
        {
            // Unlike the affinity version, a null series throws here instead of failing on member
            // access.
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            var kd = model.CurrentFitModelKinetics.GetGlobalParameterValue(XAxisParameterName, FittedParameterType.Value);
            var ka = model.CurrentFitModelKinetics.GetGlobalParameterValue(YAxisParameterName, FittedParameterType.Value);
            // Off-rate goes on x and on-rate on y; if either fitted value is missing, the series
            // gets no point.
            return (kd == null || ka == null) ? null : new Point(kd.Value, ka.Value);          
        }

        /// <summary>
        /// Scans every series for its point and passes the overall bounds to the model, y first
        /// then x. For example, points (1e-3, 1e5) and (5e-4, 2e5) give x 5e-4..1e-3 and y
        /// 1e5..2e5. If no series has a point, the sentinel extremes stay in place, and the float
        /// cast turns them into positive and negative infinity.
        /// </summary>
        public void UpdateMinMaxScale()
        {
            // Starts at 1 and increments for every series, including those without a point, so the
            // number passed matches the series position.
            var i = 1;
            double xMin = double.MaxValue, xMax = double.MinValue;
            double yMin = double.MaxValue, yMax = double.MinValue;

            foreach (var sm in Model.VisibleAndHiddenSeriesModels)
            {
                var p = CreatePointIfFitExists(i, sm);
                if (p != null)
                {
                    xMin = Math.Min(xMin, p.Value.X);
                    xMax = Math.Max(xMax, p.Value.X);
                    yMin = Math.Min(yMin, p.Value.Y);
                    yMax = Math.Max(yMax, p.Value.Y);
                }
                i++;
            }

            Model.ApplyAutoScaleIfDataIsOutsideManualRange((float) yMin, (float) yMax, (float) xMin, (float) xMax);
            // Runs after the model call so that both axes pick up any scale the model just
            // applied.
            ChartSettings.YAxis.UpdateScaleFromModel();
            ChartSettings.XAxis.UpdateScaleFromModel();
        }

        protected override bool FitExists(SeriesModel seriesModel)
        {
            return seriesModel.FitExistsKinetics;
        }

        private string GetUnit(string paramName)
        {
            // Same lookup as the affinity version, but over the kinetics fit models.
            return Model.VisibleAndHiddenSeriesModels.SelectMany(s => s.CurrentFitModelKinetics.Settings.TemplateParameters.Where(p => p.Name.Equals(paramName))).Distinct().Select(p => p.Unit).FirstOrDefault();
        }

        protected override void UpdateUnits()
        {
            ChartSettings.YAxis.Unit = this.GetUnit(YAxisParameterName);
            // Both axes carry units here, unlike the affinity chart, whose x axis has none.
            ChartSettings.XAxis.Unit = this.GetUnit(XAxisParameterName);
        }

        internal override void UpdateChartCaption()
        {
            CaptionViewModel.UpdateCaption();
        }

        public override void UpdateLegend()
        {
            ColorByLegend.Update();
        }

        public CurveKeyToLegendKeyMap GroupKeyToLegendKeyMap => ColorByLegend.GroupKeyToLegendKeyMap;

        protected override string CreateToolTip(SeriesModel series)
        {
            // The tooltip text comes from the shared builder's kinetics variant.
            return SeriesTooltipBuilder.KineticsOnOffRateName(series);
        }
    }
}
