/*
 * Reacts to a boolean "use predip" toggle by attaching or detaching a predip positioning group on
 * one command and then removing empty groups. The constructor picks one setter from a static table
 * keyed by the predip group type, so each instance only ever writes one command property.
 * OnValueChange takes the group for the stored type from the shared positioning groups when the
 * value is true, or passes null when it is false, and then calls the refresher.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class ChangeUsePredipModel : IValueChangeReaction<bool>
    {
        public ChangeUsePredipModel(BaseCommand command, IPositioningGroups positioningGroups, PositionGroupType predipType, IMethodRefresher refresher)
        {
            // Only the three types keyed in Setters are accepted; any other group type fails here,
            // before any field is set.
            if (!Setters.ContainsKey(predipType)) throw new ArgumentOutOfRangeException(nameof(predipType), $" must specify a predip type");

            Command = command ?? throw new ArgumentNullException(nameof(command));
            PositioningGroups = positioningGroups ?? throw new ArgumentNullException(nameof(positioningGroups));
            PredipType = predipType;
            Refresher = refresher ?? throw new ArgumentNullException(nameof(refresher));
            GroupSetter = Setters[predipType];
        }

        private BaseCommand Command { get; }
        private IPositioningGroups PositioningGroups { get; }
        private PositionGroupType PredipType { get; }
        private IMethodRefresher Refresher { get; }

        private Action<BaseCommand, PositioningGroup> GroupSetter { get; }

        public void OnValueChange(bool newValue)
        {
            GroupSetter(Command, newValue ? PositioningGroups.GetPositioningGroup(PredipType) : null);
            // Runs after the setter so that empty-group removal sees the command's updated group
            // assignment.
            Refresher.RefreshGroups();
        }

        /// <summary>
        /// General and flanking-solution predips share one setter that writes PredipGroup; the
        /// mix-solution predip writes PredipMixSolutionGroup instead.
        /// </summary>
        private static Dictionary<PositionGroupType, Action<BaseCommand, PositioningGroup>> Setters { get; } = 
            new Dictionary<PositionGroupType, Action<BaseCommand, PositioningGroup>>
            {
                {PositionGroupType.GeneralPredip, SetPredip },
                {PositionGroupType.FlankingSolutionPredip, SetPredip },
                {PositionGroupType.MixSolutionPredip, SetMixPredip}
            };

        private static void SetPredip( BaseCommand command, PositioningGroup group) => command.PredipGroup = group;
        private static void SetMixPredip( BaseCommand command, PositioningGroup group) => command.PredipMixSolutionGroup = group;
    }
}
