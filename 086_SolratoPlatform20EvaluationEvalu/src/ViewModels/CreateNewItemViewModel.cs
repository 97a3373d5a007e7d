/*
 * Describes one entry for starting a new evaluation item: a start command, a title, an optional
 * subtitle and the type of item to create. Only Subtitle can change after construction, and each
 * change notifies both Subtitle and HasSubtitle.
 */
using System.Windows.Input;

using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels
{
    public class CreateNewItemViewModel : PropertyChangedNotifier
    {
        private string _subtitle;

        /// <summary>
        /// Chains with an empty subtitle, so HasSubtitle starts false.
        /// </summary>
        public CreateNewItemViewModel(ICommand startCommand, EvaluationItemType itemType, string title) : this(startCommand, itemType, title, string.Empty)
        {
        }

        public CreateNewItemViewModel(ICommand startCommand, EvaluationItemType itemType, string title, string subtitle)
        {
            StartCommand = startCommand;
            Title = title;
            NewItemType = itemType;
            Subtitle = subtitle;
        }

        public ICommand StartCommand { get; }

        public string Title { get; }

        public string Subtitle
        {
            get => _subtitle;
            set
            {
                if (_subtitle == value)
                {
                    return;
                }

                _subtitle = value;
                RaisePropertyChanged(() => Subtitle);
                // HasSubtitle is derived from Subtitle, so bindings to it need their own notice.
                RaisePropertyChanged(() => HasSubtitle);
            }
        }

        public bool HasSubtitle => !string.IsNullOrEmpty(Subtitle);

        public EvaluationItemType NewItemType { get; }

        /// <summary>
        /// A null command marks the entry disabled.
        /// </summary>
        public bool IsEnabled => StartCommand != null;
    }
}
