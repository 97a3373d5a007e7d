using System.Windows.Input;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.AssayManagement.ViewModels
{
    /// <summary>
    /// ViewModel for action
    /// </summary>
    public class ActionViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Gets the action title.
        /// </summary>
        /// <value>
        /// The action title.
        /// </value>
        public string ActionTitle { get; private set; }

        /// <summary>
        /// Identifies which action this entry represents; the value is fixed at construction.
        /// </summary>
        public ActionType ActionType { get; private set; }

        public ICommand ActionCommand { get; private set; }
        /// <summary>
        /// True when choosing a folder for this action requires service mode.
        /// </summary>
        public bool IsServiceMode { get;  private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionViewModel" /> class.
        /// </summary>
        /// <param name="actionTitle">action message</param>
        /// <param name="actionType">action type</param>
        /// <param name="actionCommand">action command</param>
        /// <param name="isServiceMode">To verify if ServiceMode is required on the folder selection</param>
        public ActionViewModel(string actionTitle, ActionType actionType, ICommand actionCommand, bool isServiceMode)
        {
            ActionTitle = actionTitle;
            ActionType = actionType;
            ActionCommand = actionCommand;
            IsServiceMode = isServiceMode;
        }
        /// <summary>
        /// Convenience overload for actions that do not need service mode.
        /// </summary>
        public ActionViewModel(string actionTitle, ActionType actionType, ICommand actionCommand): this(actionTitle, actionType, actionCommand, false)
        {
        }
    }
}
