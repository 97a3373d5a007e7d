/*
 * Pairs a display name with the command that adds a step of that type, as an entry in the list of
 * step types to choose from.
 */
using JetBrains.Annotations;
using System;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels
{
    public class StepQueueItemTypeSelectionViewModel : PropertyChangedNotifier
    {
        public string DisplayName { get; }
        public ICommand Command { get; set; }

        public StepQueueItemTypeSelectionViewModel([NotNull] string displayName, [NotNull] ICommand command)
        {
            // A null display name fails construction; the command is stored as given.
            DisplayName = displayName ?? throw new ArgumentNullException(nameof(displayName));
            Command = command;
        }

        /// <summary>
        /// Formatting the object as text shows the display name.
        /// </summary>
        public override string ToString() => DisplayName;
    }
}
