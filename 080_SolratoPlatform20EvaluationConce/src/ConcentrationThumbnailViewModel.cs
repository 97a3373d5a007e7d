/*
 * Holds the thumbnail for one concentration group and its selection state. The thumbnail is made
 * of three small charts (calibration, control samples, samples) and their captions. The
 * constructor removes tick labels from every axis, sets log scaling on the calibration and sample
 * X axes, and then fills the charts through UpdateContent, which is public so the charts can be
 * rebuilt later. Normalization mode and curve type are not stored; they are read from the two
 * callbacks on each access, so each update uses their current values. Selection belongs to the
 * IThumbnailGroups object; this class only forwards click requests and raises the change
 * notifications in SelectionUpdated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationThumbnailViewModel : PropertyChangedNotifier,
        IThumbnailViewModel
    {
        private readonly ConcentrationColorMap _colorMap;
        private readonly IMarkersGuiState _guiState;
        private readonly IThumbnailGroups _groupSelection;
        private readonly ConcentrationTooltip _curveToolTip;
        private readonly IChannelNormalizationModeCallback _channelNormalizationModeCallback;
        private readonly ICalibrationCurveTypeCallback _calibrationCurveTypeCallback;

        public ConcentrationThumbnailGroupModel Group { get; }

        public string CalibrationText { get; private set; }

        public string ControlSamplesText { get; private set; }

        public string SamplesText { get; private set; }

        public string GroupName { get; }

        /// <summary>
        /// The collapsed thumbnail shows the same name as the expanded one.
        /// </summary>
        public string GroupNameWhenCollapsed => GroupName;

        /// <summary>
        /// Both flags ask the shared selection object on every read. Bindings only see a new value
        /// when SelectionUpdated raises the change.
        /// </summary>
        public bool IsPrimarySelected => _groupSelection.IsPrimarySelected(this);
        public bool IsSecondarySelected => _groupSelection.IsSecondarySelected(this);

        /// <summary>
        /// A click changes nothing here; it hands this thumbnail to SelectionRequested and leaves
        /// the outcome to the selection object.
        /// </summary>
        public ICommand SelectItemCommand => new DelegateCommand(()
            => _groupSelection.SelectionRequested(this));

        public ThumbnailChartViewModel Calibration { get; } = new ThumbnailChartViewModel();
        public ThumbnailChartViewModel ControlSamples { get; } = new ThumbnailChartViewModel();
        public ThumbnailChartViewModel Samples { get; } = new ThumbnailChartViewModel();

        private ChannelNormalizationMode ChannelNormalizationMode =>
            _channelNormalizationModeCallback.BestChannelNormalizationMode;

        private CalibrationCurveType CalibrationCurveType =>
            _calibrationCurveTypeCallback.CalibrationCurveType;

        public ConcentrationThumbnailViewModel(ConcentrationThumbnailGroupModel group,
            IThumbnailGroups groupSelection, ConcentrationColorMap colorMap, IMarkersGuiState guiState,
            bool isCalibrationLogarithmic, bool isSampleLogarithmic, ConcentrationTooltip curveToolTip,
            IChannelNormalizationModeCallback channelNormalizationModeCallback,
            ICalibrationCurveTypeCallback calibrationCurveTypeCallback)
        {
            Group = group;
            GroupName = group.GroupKey;
            _groupSelection = groupSelection;
            _colorMap = colorMap;
            _guiState = guiState;
            _curveToolTip = curveToolTip;
            _channelNormalizationModeCallback = channelNormalizationModeCallback;
            _calibrationCurveTypeCallback = calibrationCurveTypeCallback;
            // No axis shows tick labels. Unlike the others, the control sample X axis uses the
            // NoTickLabels(true) variant.
            Calibration.YAxis.MajorTickLabelProvider = new NoTickLabels();
            Calibration.XAxis.MajorTickLabelProvider = new NoTickLabels();
            Calibration.XAxis.IsLogarithmic = isCalibrationLogarithmic;
            ControlSamples.YAxis.MajorTickLabelProvider = new NoTickLabels();
            ControlSamples.XAxis.MajorTickLabelProvider = new NoTickLabels(true);
            Samples.YAxis.MajorTickLabelProvider = new NoTickLabels();
            Samples.XAxis.MajorTickLabelProvider = new NoTickLabels();
            Samples.XAxis.IsLogarithmic = isSampleLogarithmic;
            // This call must come last because it reads every field set above, including both
            // callbacks and the tooltip.
            UpdateContent();
        }

        public void UpdateContent()
        {
            // Trend mode fills the calibration chart from trend data and leaves the sample chart
            // without curves. Any other curve type draws the calibration curves on both charts.
            if (CalibrationCurveType == CalibrationCurveType.Trends)
            {
                Calibration.LeftPoints = TrendChartViewModel.CreateThumbnailPoints(Group, _guiState,
                    ChannelNormalizationMode, _curveToolTip);
                Calibration.CalculatedCurves = ConcentrationChartCurves.CreateTrendCurves(
                    Group.CalibrationTrends, ChannelNormalizationMode, _colorMap).ToList();
                // Assigning a new empty list clears any curves left on the sample chart from an
                // earlier update in curve mode.
                Samples.CalculatedCurves = new List<ICalculatedCurve>();
            }
            else
            {
                var calculatedCurves = ConcentrationChartCurves.CreateCalibrationCurves(
                    Group.CalibrationCurves, ChannelNormalizationMode, _colorMap).ToList();
                Calibration.LeftPoints = CalibrationChartViewModel.CreateThumbnailPoints(Group, _guiState,
                    ChannelNormalizationMode, _colorMap, _curveToolTip);
                Calibration.CalculatedCurves = calculatedCurves;
                // Both charts receive the same list instance, so the sample thumbnail shows
                // exactly the curves drawn on the calibration thumbnail.
                Samples.CalculatedCurves = calculatedCurves;
            }
            CalibrationText = GetCalibrationText(CalibrationCurveType);
            // Only CalibrationText is notified because it alone depends on the curve type; the
            // other two captions are constants.
            RaisePropertyChanged(() => CalibrationText);
            ControlSamplesText = ControlSamplesTextStatic;
            SamplesText = SamplesTextStatic;
            // Control sample and sample points are rebuilt in both modes, always with the current
            // normalization mode.
            ControlSamples.LeftPoints = ControlSampleChartViewModel.CreateThumbnailPoints(Group, _guiState,
                ChannelNormalizationMode, _curveToolTip);
            Samples.LeftPoints = SampleChartViewModel.CreateThumbnailPoints(Group, _guiState, ChannelNormalizationMode,
                _curveToolTip);
        }

        /// <summary>
        /// Every curve type other than Trends maps to "Calibration".
        /// </summary>
        public static string GetCalibrationText(CalibrationCurveType calibrationCurveType)
        {
            switch (calibrationCurveType)
            {
                case CalibrationCurveType.Trends:
                    return "Calibration trends";

                default:
                    return "Calibration";
            }
        }

        public static string ControlSamplesTextStatic => "Control samples";
        public static string SamplesTextStatic => "Samples";

        /// <summary>
        /// Notifies both IsPrimarySelected and IsSecondarySelected.
        /// </summary>
        public void SelectionUpdated()
        {
            // Both getters query the selection object directly, so these notifications are the
            // only way bound views learn that selection moved.
            RaisePropertyChanged(() => IsPrimarySelected);
            RaisePropertyChanged(() => IsSecondarySelected);
        }
    }
}
