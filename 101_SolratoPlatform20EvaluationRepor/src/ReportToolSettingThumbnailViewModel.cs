/*
 * Presents the thumbnail settings of one report group as a selectable item. Selection is stored on
 * the group's thumbnail model. Setting it triggers the shared ConnectedProperties, whose actions
 * re-raise Selected on every registered view. Acceptance state and result status are mapped by
 * enum name from the group once, at construction, so later changes to the group do not show here.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolSettingThumbnailViewModel : PropertyChangedNotifier, ISelectable
    {
        private readonly SelectableItemModel _thumbnail;
        private readonly ConnectedProperties _parentSelection;
        public bool Selected
        {
            get => _thumbnail.Selected;
            set
            {
                _thumbnail.Selected = value;
                _parentSelection.TriggerUpdate();
            }
        }

        public List<NamedChartViewModel> ThumbnailSettings { get; }
        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public string ExtraCaption { get; }

        public GroupAcceptanceState AcceptanceState { get; }

        public ResultStatusType ResultStatus { get; }

        public ReportToolSettingThumbnailViewModel(
            ReportToolGroupSettings group, ConnectedProperties parentSelection,
            List<NamedChartViewModel> thumbnailSettings, bool isLockable, bool isLocked)
        {
            _thumbnail = group.ThumbnailSettings;
            AcceptanceState = EnumConverter.MapByName<GroupAcceptanceState>(group.Group.AcceptanceState);
            // Only the first chart's thumbnail result status is used, so the group must have at
            // least one chart.
            ResultStatus = EnumConverter.MapByName<ResultStatusType>(group.Group.Charts[0].ThumbnailResultStatus);
            _parentSelection = parentSelection;
            // Every update on the shared group re-raises Selected, so this tile follows selection
            // changes made through other connected views.
            parentSelection.RegisterUpdateAction(() =>
            {
                RaisePropertyChanged(() => Selected);
            });
            ThumbnailSettings = thumbnailSettings;
            IsLockable = isLockable;
            IsLocked = isLocked;
            ExtraCaption = group.Group.MultiThumbnailCaption;
        }
    }
}
