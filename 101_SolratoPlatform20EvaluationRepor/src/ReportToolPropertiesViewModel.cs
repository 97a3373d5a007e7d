/*
 * Backs the "Properties" entry of the report tool settings, exposing the settings model's comment
 * and two include flags for binding. Every setter writes straight through to the shared model and
 * then raises change notifications. This includes SelectAll, which is computed from the other
 * three values rather than stored. Selection is delegated to the item selection model.
 */
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationChart;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolPropertiesViewModel : PropertyChangedNotifier
    {
        private readonly IItemSelection _selectionModel;
        private readonly ReportToolSettingsModel _model;

        public bool IsLockable { get; }
        public bool IsLocked { get; }

        public string ItemName => "Properties";

        public bool IsSelected
        {
            get => _selectionModel.IsSelected(this);
            set
            {
                // Setting false does not deselect, because only true reaches the selection model.
                // The notification is raised either way, so the view reads back the actual state.
                if (value)
                    _selectionModel.SelectItem(this);

                RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// Tri-state value for a header checkbox. It is true when both flags are set, and null
        /// (indeterminate) when only one flag is set or a comment exists. Otherwise it is false.
        /// For example, a comment with both flags off gives null.
        /// </summary>
        public bool? SelectAll
        {
            get
            {
                if (IncludeEvaluationProperties && IncludeRunProperties)
                    return true;
                else if (IncludeEvaluationProperties || IncludeRunProperties || !string.IsNullOrEmpty(Comment))
                    return null;
                else
                    return false;
            }
            set
            {
                // Behaves as a toggle. Any state other than true (false or null) turns both flags
                // on, and true turns both off. The comment is not touched, so clearing while a
                // comment exists yields null, not false.
                var includeAll = SelectAll != true;
                IncludeEvaluationProperties = includeAll;
                IncludeRunProperties = includeAll;
                RaisePropertyChanged(() => SelectAll);
            }
        }

        public string Comment
        {
            get => _model.Comment;
            set
            {
                _model.Comment = value;
                RaisePropertyChanged(() => Comment);
                RaisePropertyChanged(() => SelectAll);
            }
        }

        public bool IncludeEvaluationProperties
        {
            get => _model.IncludeEvaluationProperties;
            set
            {
                _model.IncludeEvaluationProperties = value;
                RaisePropertyChanged(() => IncludeEvaluationProperties);
                RaisePropertyChanged(() => SelectAll);
            }
        }

        public bool IncludeRunProperties
        {
            get => _model.IncludeRunProperties;
            set
            {
                _model.IncludeRunProperties = value;
                RaisePropertyChanged(() => IncludeRunProperties);
                RaisePropertyChanged(() => SelectAll);
            }
        }

        public ReportToolPropertiesViewModel(IItemSelection selectionModel, ReportToolSettingsModel model, bool isLockable, bool isLocked)
        {
            IsLockable = isLockable;
            IsLocked = isLocked;
            _selectionModel = selectionModel;
            _model = model;
        }
    }
}
