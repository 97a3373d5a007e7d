/*
 * Wraps one report group's thumbnail settings as a selectable item for the report tool settings
 * view. The selection itself lives in the group's SelectableItemModel. Setting it fires the shared
 * ConnectedProperties, whose registered actions make this and every other registered item raise
 * Selected changed. Acceptance state and result status are converted from their stored values by
 * enum member name when the object is built and are not refreshed afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using ResultStatusType = Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels.ResultStatusType;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportToolSettingThumbnailViewModel : Common.PropertyChangedSupport.PropertyChangedNotifier, ISelectable
    {
        private readonly SelectableItemModel _thumbnail;
        private readonly ConnectedProperties _parentSelection;

        public bool Selected
        {
            get { return _thumbnail.Selected; }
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

        public ReportToolSettingThumbnailViewModel(ReportToolGroupSettings group,
            ConnectedProperties parentSelection, List<NamedChartViewModel> thumbnailSettings, bool isLockable, bool isLocked)
        {
            _thumbnail = group.ThumbnailSettings;
            AcceptanceState = EnumConverter.MapByName<GroupAcceptanceState>(group.Group.AcceptanceState);
            // Result status comes from the group's first chart only; a group with no charts makes
            // First throw InvalidOperationException.
            ResultStatus = EnumConverter.MapByName<ResultStatusType>(group.Group.Charts.First().ThumbnailResultStatus);
            _parentSelection = parentSelection;
            // Registered for this object's lifetime so that a selection change made through any
            // other item sharing the same ConnectedProperties also refreshes this one.
            parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => Selected));
            ThumbnailSettings = thumbnailSettings;
            IsLockable = isLockable;
            IsLocked = isLocked;
            ExtraCaption = group.Group.MultiThumbnailCaption;
        }
    }
}
