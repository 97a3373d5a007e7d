using System.Linq.Expressions;
using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;

namespace Solrato.Platform20.Evaluation.HomePresentation.ViewModels
{
    /// <summary>
    /// Creates view model for creating a new item
    /// </summary>
    public class CreateNewItemViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Gets the start command
        /// </summary>
        public ICommand StartCommand { get; }

        /// <summary>
        /// Gets the title
        /// </summary>
        public string Title { get; }

        private string _subtitle;

        /// <summary>
        /// Gets the subtitle
        /// </summary>
        public string Subtitle
        {
            get => _subtitle;
            set
            {
                // Skips notification when the value is unchanged, so bindings are not refreshed
                // needlessly.
                if (_subtitle == value)
                {
                    return;
                }

                _subtitle = value;
                // HasSubtitle is derived from Subtitle and has no setter of its own, so it must be
                // raised here whenever the subtitle changes.
                RaisePropertyChanged(() => Subtitle);
                RaisePropertyChanged(() => HasSubtitle);
            }
        }

        /// <summary>
        /// Gets whether the subtitle has a value
        /// </summary>
        public bool HasSubtitle => !string.IsNullOrEmpty(Subtitle);

        /// <summary>
        /// Gets the item type
        /// </summary>
        public EvaluationItemType NewItemType { get; }

        /// <summary>
        /// Gets whether the item is enabled
        /// </summary>
        public bool IsEnabled => StartCommand != null;

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewItemViewModel"/> class.
        /// </summary>
        public CreateNewItemViewModel(
            ICommand startCommand,
            EvaluationItemType itemType,
            string title)
            : this(startCommand, itemType, title, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateNewItemViewModel"/> class.
        /// </summary>
        public CreateNewItemViewModel(
            ICommand startCommand,
            EvaluationItemType itemType,
            string title,
            string subtitle)
        {
            // A null command is allowed and marks the tile as disabled through IsEnabled.
            StartCommand = startCommand;
            Title = title;
            NewItemType = itemType;
            // Assigned through the property setter so HasSubtitle is notified along with Subtitle.
            Subtitle = subtitle;
        }
    }
}
