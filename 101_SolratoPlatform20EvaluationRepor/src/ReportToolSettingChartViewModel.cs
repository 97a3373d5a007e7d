/*
 * Wraps a selectable chart model for the settings view, passing Selected and Comment straight
 * through to it. Selection changes travel through the shared ConnectedProperties. Setting Selected
 * triggers an update, and each instance registers an action that re-raises its own Selected
 * notification. This way every chart connected to the same parent refreshes together.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolSettingChartViewModel : PropertyChangedNotifier, ISelectable
    {
        public bool Selected
        {
            get => _chart.Selected;
            set { _chart.Selected = value; _parentSelection.TriggerUpdate();  }
        }

        public List<NamedChartViewModel> ThumbnailSettings { get; }

        private readonly SelectableChartModel _chart;
        private readonly ConnectedProperties _parentSelection;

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
        /// Derived from the stored comment, so the Comment setter raises it as well.
        /// </summary>
        public bool HaveComment => !string.IsNullOrEmpty(_chart.Comment);


        /// <summary>
        /// Overload without an extra caption, so ExtraCaption is null.
        /// </summary>
        public ReportToolSettingChartViewModel(SelectableChartModel chart, ConnectedProperties parentSelection, List<NamedChartViewModel> thumbnailSettings, bool isLockable, bool isLocked)
            :this(chart, null, parentSelection, thumbnailSettings, isLockable, isLocked)
        {
        }

        public ReportToolSettingChartViewModel(SelectableChartModel chart, string caption, ConnectedProperties parentSelection, List<NamedChartViewModel> thumbnailSettings, bool isLockable, bool isLocked)
        {
            _chart = chart;
            _parentSelection = parentSelection;
            parentSelection.RegisterUpdateAction(() => RaisePropertyChanged(() => Selected));

            ThumbnailSettings = thumbnailSettings;
            IsLockable = isLockable;
            IsLocked = isLocked;
            ExtraCaption = caption;
        }
    }
}
