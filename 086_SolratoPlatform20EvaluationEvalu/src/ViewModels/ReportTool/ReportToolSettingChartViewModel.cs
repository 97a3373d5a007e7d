/*
 * Wraps one selectable chart model for the report settings list, with its thumbnail caption
 * settings, lock flags, an optional extra caption and a comment. Selection is written to the model
 * and then broadcast through the shared ConnectedProperties. The Selected notification for this
 * item is raised by the update action registered in the constructor.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportToolSettingChartViewModel : PropertyChangedNotifier, ISelectable
    {
        private readonly SelectableChartModel _chart;
        private readonly ConnectedProperties _parentSelection;

        /// <summary>
        /// Without a caption argument, ExtraCaption is null.
        /// </summary>
        public ReportToolSettingChartViewModel(SelectableChartModel chart, ConnectedProperties parentSelection, List<NamedChartViewModel> thumbnailSettings, bool isLockable, bool isLocked) : this(chart, null, parentSelection, thumbnailSettings, isLockable, isLocked)
        { }

        public ReportToolSettingChartViewModel(SelectableChartModel chart, string caption, ConnectedProperties parentSelection, List<NamedChartViewModel> thumbnailSettings, bool isLockable, bool isLocked)
        {
            _chart = chart;
            _parentSelection = parentSelection;
            // Whenever any member of the group triggers an update, this item re-raises Selected.
            // That includes the list's SelectAll setter, which sets each item and then triggers
            // once more.
            parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => Selected));
            ThumbnailSettings = thumbnailSettings;
            IsLockable = isLockable;
            IsLocked = isLocked;
            ExtraCaption = caption;
        }

        public bool Selected
        {
            get => _chart.Selected;
            set
            {
                _chart.Selected = value;
                // No direct notification is raised here; the update action registered in the
                // constructor raises Selected for this item.
                _parentSelection.TriggerUpdate();
            }
        }

        public List<NamedChartViewModel> ThumbnailSettings { get; }

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public string ExtraCaption { get; }

        public string Comment
        {
            get => _chart.Comment;
            set
            {
                _chart.Comment = value;
                RaisePropertyChanged(() => Comment);
                RaisePropertyChanged(() => HaveComment);
            }
        }

        /// <summary>
        /// Derived from the model each time it is read, but notified only from the Comment setter,
        /// so model changes made elsewhere do not refresh it.
        /// </summary>
        public bool HaveComment => !string.IsNullOrEmpty(_chart.Comment);
    }
}
