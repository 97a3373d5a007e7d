/*
 * Base class for setting items shown as expandable. IsExpandable is fixed to true, which the
 * template selector uses to choose the expandable template.
 */
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel
{
    public class ExpandableSettingItemViewModelBase : ValidationBase, ISettingsPanelItemViewModel
    {
        private string _title;
        private bool _isVisible;
                              
        public string Title
        {
            get => _title;
            set
            {
                if (_title == value)
                {
                    return;
                }

                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        public bool IsExpandable => true;
        /// <summary>
        /// Plain auto-property with no notification; derived types may override it.
        /// </summary>
        public virtual bool IsExpanded { get; set; }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (_isVisible == value)
                {
                    return;
                }

                _isVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        }

        public ExpandableSettingItemViewModelBase(string title) 
            : this(title, true)
        {
        }

        /// <summary>
        /// The title goes straight to the field without a notification, but visibility goes through
        /// its setter: the field starts false, so passing true raises one change and passing false
        /// raises none.
        /// </summary>
        public ExpandableSettingItemViewModelBase(string title, bool isVisible)
        {
            _title = title;
            IsVisible = isVisible;
        }
    }
}
