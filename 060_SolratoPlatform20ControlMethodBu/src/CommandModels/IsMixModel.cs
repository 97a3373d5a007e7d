/*
 * Reacts to the "is mix" toggle on a command. Turning it on assigns the mix solution and mix
 * position groups from the shared positioning groups. It adds the mix-solution predip group only
 * when the command already uses a predip mix position, and resets mix-solution cycle solutions
 * when the mix solution is variable. Turning it off clears all three mix-related groups. Either
 * way the refresher runs last, so group removal sees the new assignments.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class IsMixModel : IValueChangeReaction<bool>
    {
        public IsMixModel(BaseCommand command, IPositioningGroups positioningGroups, IMethodRefresher refresher, Method method)
        {
            Command = command ?? throw new ArgumentNullException(nameof(command));
            PositioningGroups = positioningGroups ?? throw new ArgumentNullException(nameof(positioningGroups));
            Refresher = refresher ?? throw new ArgumentNullException(nameof(refresher));
            Method = method ?? throw new ArgumentNullException(nameof(method));
        }

        private BaseCommand Command { get; }
        private IPositioningGroups PositioningGroups { get; }
        private IMethodRefresher Refresher { get; }
        private Method Method { get; }

        public void OnValueChange(bool newValue)
        {
            if (newValue)
            {
                Command.MixSolutionGroup = PositioningGroups.GetPositioningGroup(PositionGroupType.MixSolution);
                Command.MixWellGroup = PositioningGroups.GetPositioningGroup(PositionGroupType.MixPosition);

                if (Command.UsePredipMixSolutionPosition)
                {
                    Command.PredipMixSolutionGroup = PositioningGroups.GetPositioningGroup(PositionGroupType.MixSolutionPredip);
                }
                if (Command.IsMixSolutionVariable)
                {
                    Method.ResetSolutionForCommandoInCycles(Command, PositionRowType.MixSolution);
                }
            }
            else
            {
                Command.MixSolutionGroup = null;
                Command.MixWellGroup = null;
                // Cleared whatever UsePredipMixSolutionPosition holds, so switching mix off leaves
                // no predip mix group on the command.
                Command.PredipMixSolutionGroup = null;
            }
            Refresher.RefreshGroups();
        }
    }
}
