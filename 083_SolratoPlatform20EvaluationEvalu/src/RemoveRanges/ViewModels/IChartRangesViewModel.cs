using Solrato.Platform20.Common.Commands;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.ViewModels
{
    /// <summary>
    /// Interface that must be implemented by all remove ranges chart view models.
    /// The engine calls all its properties and methods.
    /// Data is stored with the callback object used to construct the object.
    /// Changes performed by the user should be relayed to the callback object.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Made on purpose.")]
    public interface IChartRangesViewModel
    {
        /// <summary>
        /// Setters on this interface are relayed to the callback object that stores the data.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Toggles removal of the range around an injection.
        /// </summary>
        bool RemoveRangeAroundInject { get; set; }

        /// <summary>
        /// IsLocked is read-only here; IsLockable tells whether locking applies at all.
        /// </summary>
        bool IsLocked { get; }

        bool IsLockable { get; }

        /// <summary>
        /// MatchCycle and MatchChannel widen a removal to matching cycles or channels.
        /// </summary>
        bool MatchCycle { get; set; }

        bool MatchChannel { get; set; }

        /// <summary>
        /// Remove, distribute and restore are exposed as commands so the view can bind to them.
        /// </summary>
        DelegateCommand RemoveCommand { get; }

        DelegateCommand DistributeRemovalCommand { get; }

        DelegateCommand RestoreCommand { get; }
    }
}
