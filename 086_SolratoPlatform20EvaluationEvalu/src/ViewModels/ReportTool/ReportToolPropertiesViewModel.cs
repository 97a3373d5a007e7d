/*
 * Exposes the report's properties section: its selection state, a comment, and two flags for
 * including evaluation and run properties. All three values are read from and written to
 * ReportToolSettingsModel. Each setter also raises SelectAll so the tri-state checkbox follows
 * changes.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.ReportToolBusiness.Models;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public class ReportToolPropertiesViewModel : PropertyChangedNotifier
    {
        private readonly IItemSelection _selectionModel;
        private readonly ReportToolSettingsModel _model;

        public ReportToolPropertiesViewModel(IItemSelection selectionModel, ReportToolSettingsModel model, bool isLockable, bool isLocked)
        {
            IsLockable = isLockable;
            IsLocked = isLocked;
            _selectionModel = selectionModel;
            _model = model;
        }

        public bool IsLockable { get; }
        public bool IsLocked { get; }
        public string ItemName => "Properties";

        /// <summary>
        /// Setting true asks the selection model to select this section. Setting false leaves the
        /// model alone but still raises the change, so the view re-reads the model's actual state.
        /// </summary>
        public bool IsSelected
        {
            get => _selectionModel.IsSelected(this);
            set
            {
                if (value)
                {
                    _selectionModel.SelectItem(this);
                }

                RaisePropertyChanged(() => IsSelected);
            }
        }

        /// <summary>
        /// true when both include flags are set, whatever the comment is. false only when both
        /// flags are off and the comment is empty. null otherwise, for example when only one flag
        /// is set, or when both are off with comment "x".
        /// </summary>
        public bool? SelectAll
        {
            get
            {
                if (IncludeEvaluationProperties && IncludeRunProperties)
                {
                    return true;
                }

                if (IncludeEvaluationProperties == false && IncludeRunProperties == false && string.IsNullOrEmpty(Comment))
                {
                    return false;
                }

                return default;
            }

            set
            {
                // The incoming value is ignored and the box toggles: from true, both flags are
                // cleared; from false or null, both are set. The comment is never changed.
                bool isChecked = SelectAll != true;
                IncludeEvaluationProperties = isChecked;
                IncludeRunProperties = isChecked;
                RaisePropertyChanged(() => SelectAll);
            }
        }

        /// <summary>
        /// Comment affects only the false state of SelectAll, which is why the setter raises it.
        /// </summary>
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
                RaisePropertyChanged(()=> IncludeRunProperties);
                RaisePropertyChanged(() => SelectAll);
            }
        }
    }
}
