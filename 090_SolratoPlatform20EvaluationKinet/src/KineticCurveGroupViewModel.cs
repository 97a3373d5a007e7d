/*
 * Presents one series of kinetic or affinity curves as a thumbnail group. Header texts such as
 * ligand, sample, curve and temperature are each reduced from the series' curves through the
 * series' GetDistinctCurveValue. The group name joins sample, ligand and fit-model text in a way
 * that depends on thumbnail size. The constructor stores the series and a chart view model whose
 * axes are hidden for small thumbnails. UpdateParameterDetails later swaps in a new series and
 * thumbnail type, and refills two parameter columns from the chosen fit model. That thumbnail type
 * also decides which fit names the group and whether ResultStatus follows quality control.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class KineticCurveGroupViewModel : Evaluation.EvaluationManagement.CurveGrouping.ViewModels.CurveGroupViewModel, IDetailedThumbnailViewModel
    {
        private SeriesModel _series;
        private ThumbnailType _thumbnailType;
        private ThumbnailChartViewModel _chartViewModel;

        #region IThumbnail

        public override ThumbnailChartViewModel ChartViewModel
        {
            get { return _chartViewModel; }
        }

        /// <summary>
        /// Passing the instance already held raises no notification. Any other instance, including
        /// null, is stored and announced through ChartViewModel.
        /// </summary>
        public void SetChartViewModel(ThumbnailChartViewModel chartViewModel)
        {
            if (ReferenceEquals(_chartViewModel, chartViewModel))
            {
                return;
            }

            _chartViewModel = chartViewModel;
            RaisePropertyChanged(() => ChartViewModel);
        }
        #endregion

        #region IDetailedThumbnail

        internal SeriesModel Series
        {
            get { return _series; }
        }

        /// <summary>
        /// Reads the run name straight from the series, while the other header texts go through
        /// GetDistinctCurveValue across the curves.
        /// </summary>
        public string Run
        {
            get { return _series.RunName; }
        }

        public string Ligand
        {
            get
            {
                return GetDistinctCurveValue(c => c.VariableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(c.LigandModel));
            }
        }

        public string Sample
        {
            get
            {
                return GetDistinctCurveValue(c => c.VariableAndResponseInjectionProvider.ResponseInjection(c.Injections).SolutionFromTypePatternConcatenateSubInjections());
            }
        }

        public string Curve
        {
            get
            {
                return GetDistinctCurveValue(CreateSensorgramText);
            }
        }

        public string Temperature
        {
            get
            {
                return GetDistinctCurveValue(c => c.CurveOrigin.Temperature);
            }
        }

        public override string GroupName
        {
            get { return CreateGroupName(ThumbnailSize); }
        }

        public override string GroupNameWhenCollapsed
        {
            get { return CreateGroupName(ThumbnailSize.Small); }
        }

        /// <summary>
        /// Small and Standard join the non-empty parts among sample, ligand and fit-model text with
        /// "; " in that order. For example, sample "S1", an empty ligand and model text "M" give
        /// "S1; M". Detailed shows only the fit-model text, and any other size gives an empty name.
        /// </summary>
        private string CreateGroupName(ThumbnailSize thumbnailSize)
        {
            var fitModelText = CreateActiveFitModelText();

            switch (thumbnailSize)
            {
                case ThumbnailSize.Small:
                case ThumbnailSize.Standard:
                    var text = new StringBuilder();
                    // Sample and Ligand query the series on every read, so the check and the
                    // append each evaluate them again.
                    if (!String.IsNullOrEmpty(Sample))
                    {
                        if (text.Length > 0)
                        {
                            text.Append("; ");
                        }

                        text.Append(Sample);
                    }

                    if (!String.IsNullOrEmpty(Ligand))
                    {
                        if (text.Length > 0)
                        {
                            text.Append("; ");
                        }

                        text.Append(Ligand);
                    }

                    if (!String.IsNullOrEmpty(fitModelText))
                    {
                        if (text.Length > 0)
                        {
                            text.Append("; ");
                        }

                        text.Append(fitModelText);
                    }

                    return text.ToString();

                case ThumbnailSize.Detailed:
                    return fitModelText;

                default:
                    return "";
            }
        }

        /// <summary>
        /// The kinetic fit is used only when one exists and the thumbnail type is Kinetics.
        /// Otherwise the affinity fit is used if it exists, even for a Kinetics thumbnail. If
        /// neither applies, null is passed on to FitModelDisplayTexts.GetFitModel.
        /// </summary>
        private string CreateActiveFitModelText()
        {
            FitModel model = null;
            if (_series.FitExistsKinetics && _thumbnailType == ThumbnailType.Kinetics)
            {
                model = _series.CurrentFitModelKinetics;
            }
            else if (_series.FitExistsAffinity)
            {
                model = _series.CurrentFitModelAffinity;
            }

            return FitModelDisplayTexts.GetFitModel(model);
        }

        /// <summary>
        /// Affinity thumbnails report Success whatever the fit quality. Every other type maps the
        /// series' current quality-control summary colour to a status.
        /// </summary>
        public ResultStatusType ResultStatus
        {
            get
            {
                return _thumbnailType == ThumbnailType.Affinity
                    ? ResultStatusType.Success
                    : _series.CurrentQualityControlSummaryColor.ToResultStatusType();
            }
        }

        /// <summary>
        /// Parameters and Parameters2 form two display columns that UpdateParameterDetails fills
        /// alternately.
        /// </summary>
        public ObservableCollection<IParameterDetail> Parameters { get; } = new ObservableCollection<IParameterDetail>();

        public ObservableCollection<IParameterDetail> Parameters2 { get; } = new ObservableCollection<IParameterDetail>();

        #endregion

        #region Constructors

        /// <summary>
        /// PassThroughNonNull checks series before the base constructor receives it, so a null
        /// series fails with ArgumentNullException. Axes are visible for every size except Small.
        /// </summary>
        public KineticCurveGroupViewModel(SeriesModel series, KineticsThumbnailSettingsModel thumbnailSettings, IThumbnailGroups groupSelection)
            : base(PassThroughNonNull(series), thumbnailSettings, groupSelection)
        {
            _series = PassThroughNonNull(series);
            _chartViewModel = new ThumbnailChartViewModel();
            _chartViewModel.XAxis.Visible = (thumbnailSettings.ThumbnailSize != ThumbnailSize.Small);
            _chartViewModel.YAxis.Visible = (thumbnailSettings.ThumbnailSize != ThumbnailSize.Small);
        }

        /// <summary>
        /// Lets the null check run inside the base-constructor argument list, where statements
        /// can't appear.
        /// </summary>
        private static SeriesModel PassThroughNonNull(SeriesModel series)
        {
            if (series == null)
            {
                throw new ArgumentNullException("series");
            }

            return series;
        }
        #endregion

        /// <summary>
        /// The new series and type are stored before GroupName is raised, so bindings re-read the
        /// name against them. Both columns are cleared first, so they stay empty when the series
        /// has no fit.
        /// </summary>
        public void UpdateParameterDetails(ThumbnailType thumbnailType, SeriesModel newSeriesModel)
        {
            _series = newSeriesModel;
            _thumbnailType = thumbnailType;

            RaisePropertyChanged(() => GroupName);

            this.Parameters.Clear();
            this.Parameters2.Clear();

            // The fit matching the thumbnail type wins, the other fit is the fallback, and the
            // result is null only when neither exists. For example, a Kinetics thumbnail on a
            // series with only an affinity fit lists affinity parameters.
            FitModel model = thumbnailType == ThumbnailType.Kinetics
                ? _series.FitExistsKinetics
                    ? _series.CurrentFitModelKinetics
                    : _series.FitExistsAffinity
                        ? _series.CurrentFitModelAffinity
                        : null
                : _series.FitExistsAffinity
                    ? _series.CurrentFitModelAffinity
                    : _series.FitExistsKinetics
                        ? _series.CurrentFitModelKinetics
                        : null;

            if (model == null)
            {
                return;
            }

            var parameters = model.Settings.TemplateParameters.Where(p => p.Displayed);
            // This flag alternates placement: item 1 goes to Parameters, item 2 to Parameters2,
            // item 3 back to Parameters. It carries into the report loop, so after three template
            // parameters the first report parameter lands in Parameters2.
            bool first = true;

            foreach (TemplateParameterItem item in parameters)
            {
                // Only the fitted value is read, never its T-value or standard error, for the
                // affinity fit as for the kinetic one.
                var value = model.GetGlobalParameterValue(item.Name, FittedParameterType.Value);
                // The label is the name with its unit in parentheses: name "KD" and unit "M" give
                // "KD(M)".
                var name = item.Name + "(" + item.Unit + ")";

                // A missing value still adds a row with empty text, so the alternation between
                // columns is kept.
                var v = value.HasValue ? ParameterFormatter.Format(value.Value, item.Format) : "";
                var parameter = new DetailParameter() { Name = name, Value = v };
                if (first)
                {
                    this.Parameters.Add(parameter);
                    first = false;
                }
                else
                {
                    this.Parameters2.Add(parameter);
                    first = true;
                }
            }

            // Displayed report parameters continue the same two-column layout, labelled with their
            // ParameterAndUnit text.
            var report = model.Settings.ReportParameters.Where(p => p.Displayed);

            foreach (ReportParameterItem item in report)
            {
                var value = model.GetReportParameterValue(item.Name);
                var name = item.ParameterAndUnit;

                var v = value.HasValue ? ParameterFormatter.Format(value.Value, item.Format) : "";
                var parameter = new DetailParameter() { Name = name, Value = v };
                if (first)
                {
                    this.Parameters.Add(parameter);
                    first = false;
                }
                else
                {
                    this.Parameters2.Add(parameter);
                    first = true;
                }
            }
        }

        /// <summary>
        /// Only raises the notification, so bindings re-read AcceptanceState from the base class.
        /// </summary>
        public void UpdateAcceptanceState()
        {
            RaisePropertyChanged(() => this.AcceptanceState);
        }

        public void UpdateQualityControl()
        {
            RaisePropertyChanged(() => this.ResultStatus);
        }

        public string GetDistinctCurveValue(Func<KinCurveModel, object> valueSelector)
        {
            return _series.GetDistinctCurveValue(valueSelector);
        }

        /// <summary>
        /// Serial grouping labels by flow channel and parallel grouping by cycle number. For
        /// example, cycle 3 on a reference-subtracted sensorgram whose flow cell displays as "2"
        /// gives "Cy 3, Fc 2 corr". Any other mode throws.
        /// </summary>
        private string CreateSensorgramText(ICurveModel curve)
        {
            var flowCell = FlowCellDisplayName.ToDisplayName(curve.CurveOrigin.FlowCell);
            if (curve.CurveOrigin.SensorgramType == SensorgramType.RefSub)
            {
                flowCell += " corr";
            }

            switch (GroupingMode)
            {
                case KineticGroupingMode.Serial:
                    return string.Format(CultureInfo.CurrentCulture, "Ch {0}, Fc {1}", curve.CurveOrigin.FlowChannel, flowCell);
                case KineticGroupingMode.Parallel:
                    return string.Format(CultureInfo.CurrentCulture, "Cy {0}, Fc {1}", curve.CurveOrigin.CycleNumber, flowCell);
                default:
                    throw new InvalidOperationException("Invalid grouping mode.");
            }
        }

        /// <summary>
        /// The kinetic model takes precedence whenever it is non-null; the existence flags aren't
        /// consulted here. With neither model, Serial is the default.
        /// </summary>
        private KineticGroupingMode GroupingMode
        {
            get
            {
                var model = (FitModel)_series.CurrentFitModelKinetics ?? _series.CurrentFitModelAffinity;
                return model != null ? model.Settings.GroupingMode : KineticGroupingMode.Serial;
            }
        }

        /// <summary>
        /// Mutable holder for one label/value row in a parameter column.
        /// </summary>
        private class DetailParameter : IParameterDetail
        {
            public string Name { get; set; }

            public string Value { get; set; }
        }

    }
}
