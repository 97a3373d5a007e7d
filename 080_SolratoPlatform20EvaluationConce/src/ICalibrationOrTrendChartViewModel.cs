/*
 * Contract for a chart view model that shows either calibration or trend curves. Callers push all
 * content through Update, passing the thumbnail groups together with the unit text, report point,
 * value type, normalization mode and a single-run flag. The chart also exposes a legend, clipboard
 * support and a selection mode that callers may set.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public interface ICalibrationOrTrendChartViewModel
    {
        ChartSelectionMode SelectionMode { get; set; }

        void ZoomOutAfterNextUpdate();

        ChartClipboardViewModel ChartClipboardViewModel { get; }

        void Update(IReadOnlyCollection<ConcentrationThumbnailGroupModel> groups, string concentrationUnitText,
            string reportPointName, MeasuredValueType measuredValueType, ChannelNormalizationMode channelNormalizationMode, bool isSingleRun);

        LegendViewModel Legend { get; }

        LegendViewModel CreateLegendViewModel(ConcentrationThumbnailGroupModel groupModel);
    }
}
