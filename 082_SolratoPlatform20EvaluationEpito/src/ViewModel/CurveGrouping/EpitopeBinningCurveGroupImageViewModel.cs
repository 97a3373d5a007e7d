/*
 * Adapts one curve group's thumbnail to `IImageViewModel` for image export. The group key and
 * group name are copied once in the constructor, so later changes to the group or thumbnail are
 * not reflected.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningPresentation.ViewModel.CurveGrouping
{
    public class EpitopeBinningCurveGroupImageViewModel : PropertyChangedNotifier, IImageViewModel
    {
        /// <summary>
        /// The key comes from the group model, while the display name comes from the thumbnail view
        /// model.
        /// </summary>
        public EpitopeBinningCurveGroupImageViewModel(IThumbnailViewModel viewModel, CurveGroupModel group)
        {
            Key = group.GroupKey;
            GroupName = viewModel.GroupName;
            ThumbnailViewModel = viewModel;
        }

        public string Key { get; }

        /// <summary>
        /// This is always true, so every group wrapped this way is included in an export.
        /// </summary>
        public bool ShowInExport => true;

        public string GroupName { get; }

        public IThumbnailViewModel ThumbnailViewModel { get; }
    }
}
