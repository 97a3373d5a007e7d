using System.Windows.Input;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used by client viewmodel to hide implementation.")]
    public interface IThumbnailViewModel
    {
        /// <summary>
        /// Gets the select item command.
        /// </summary>
        /// <value>
        /// The select item command.
        /// </value>
        ICommand SelectItemCommand { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is primary selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is primary selected; otherwise, <c>false</c>.
        /// </value>
        bool IsPrimarySelected { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is secondary selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is secondary selected; otherwise, <c>false</c>.
        /// </value>
        bool IsSecondarySelected
        {
            get;
        }

        /// <summary>
        /// Gets the name of the group.
        /// </summary>
        /// <value>
        /// The name of the group.
        /// </value>
        string GroupName
        {
            get;
        }

        /// <summary>
        /// Gets the name of the group used in the Display by ... expander when collapsed.
        /// </summary>
        /// <value>
        /// The name of the group when collapsed.
        /// </value>
        string GroupNameWhenCollapsed { get; }
    }
}
