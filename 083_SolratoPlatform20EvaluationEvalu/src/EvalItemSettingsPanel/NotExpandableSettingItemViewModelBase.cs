/*
 * Base class for setting items shown without an expander: IsExpandable is fixed to false, so the
 * template selector chooses the non-expandable template, and the title is always the empty string.
 */
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvalItemSettingsPanel
{
    public class NotExpandableSettingItemViewModelBase : ValidationBase, ISettingsPanelItemViewModel
    {
        private bool _isVisible;

        public string Title { get; }

        public bool IsExpandable => false;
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

        public NotExpandableSettingItemViewModelBase()
            :this(true)
        {
        }

        /// <summary>
        /// Visibility goes through its setter, so passing true raises one change on the field,
        /// which starts false.
        /// </summary>
        public NotExpandableSettingItemViewModelBase(bool isVisible)
        {
            Title = "";
            IsVisible = isVisible;
        }
    }
}
