/*
 * Extends the concentration thumbnail with the data needed to render it as an export image: the
 * chart size, a key and an export flag. Key comes from the group's GroupKey, which is read after
 * the base constructor has stored the group. ShowInExport is fixed from the isSelected argument at
 * construction, so later selection changes do not update it. Every other argument passes unchanged
 * to the base view model.
 */
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Interfaces;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.ViewModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels
{
    public class ConcentrationThumbnailImageViewModel : ConcentrationThumbnailViewModel, IImageViewModel
    {
        public ThumbnailChartSize ThumbnailChartSize { get; }
        public string Key { get; }
        public bool ShowInExport { get; }

        public ConcentrationThumbnailImageViewModel(
            ThumbnailChartSize thumbnailChartSize,
            ConcentrationThumbnailGroupModel group,
            IThumbnailGroups groupSelection,
            bool isSelected,
            ConcentrationColorMap colorMap,
            IMarkersGuiState guiState,
            bool isCalibrationLogarithmic,
            bool isSampleLogarithmic,
            ConcentrationTooltip curveTooltip,
            IChannelNormalizationModeCallback channelNormalizationModeCallback,
            ICalibrationCurveTypeCallback calibrationCurveTypeCallback)
            : base(group, groupSelection, colorMap, guiState, isCalibrationLogarithmic, isSampleLogarithmic, curveTooltip, channelNormalizationModeCallback, calibrationCurveTypeCallback)
        {
            ThumbnailChartSize = thumbnailChartSize;
            Key = Group.GroupKey;
            ShowInExport = isSelected;
        }
    }
}
