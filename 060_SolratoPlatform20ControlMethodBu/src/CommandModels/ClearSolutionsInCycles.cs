/*
 * Reacts to a boolean toggle on one command by asking the method to reset that command's solution
 * in the cycles, for the row type fixed at construction.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class ClearSolutionsInCycles : IValueChangeReaction<bool>
    {
        public ClearSolutionsInCycles(Method method, BaseCommand command, PositionRowType rowType)
        {
            Method = method ?? throw new ArgumentNullException(nameof(method));
            Command = command ?? throw new ArgumentNullException(nameof(command));
            RowType = rowType;
        }

        private Method Method { get; }
        private BaseCommand Command { get; }
        private PositionRowType RowType { get; }

        public void OnValueChange(bool newValue)
        {
            // Only a true value acts; false leaves the cycle solutions as they are.
            if (newValue)
            {
                Method.ResetSolutionForCommandoInCycles(Command, RowType);
            }
        }
    }
}
