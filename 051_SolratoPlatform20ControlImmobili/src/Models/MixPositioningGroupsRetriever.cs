/*
 * Wraps another positioning group retriever and keeps the order of the shared
 * PositioningSettings.Groups list in step with the groups it returns. For General rows whose
 * command has a positioning group, a group the inner retriever returns that is not yet in the list
 * is placed right after the later of the command's own group and its mix solution group. Other
 * requests pass straight to the inner retriever.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    public sealed class MixPositioningGroupsRetriever : IPositioningGroupRetriever
    {
        public MixPositioningGroupsRetriever(IPositioningGroupRetriever retriever, PositioningSettings settings)
        {
            this.Retriever = retriever ?? throw new ArgumentNullException("retriever");
            this.Settings = settings ?? throw new ArgumentNullException("settings");
        }

        public IPositioningGroupRetriever Retriever { get; }

        public PositioningSettings Settings { get; }

        public PositioningGroup GetPositioningGroup(PositioningGroupParameters parameters)
        {
            var isSampleOrLigand = parameters.RowType == PositionGroupType.General;
            var command = parameters.Command;
            if (parameters.RowType != PositionGroupType.MixPosition && command.PositioningGroup != null && isSampleOrLigand)
            {
                var positioningGroups = this.Settings.Groups.ToList();
                var group = this.Retriever.GetPositioningGroup(parameters);
                // Indices come from a snapshot list, which still matches the settings list because
                // the group is not in it yet.
                var sampleOrLigandGroupIndex = positioningGroups.IndexOf(group);
                if (sampleOrLigandGroupIndex >= 0) return group;

                // The group goes one past the later of the two command groups. With [G0, G1, G2],
                // positioning group G0 and mix group G2, the target is 3; if neither is listed,
                // max(-1, -1) + 1 puts it at index 0.
                var targetIndex = Math.Max(positioningGroups.IndexOf(command.PositioningGroup), positioningGroups.IndexOf(command.MixSolutionGroup)) + 1;
                this.Settings.Groups.Remove(group);

                // Changes the shared settings, so the next request for this group finds it and
                // returns early.
                this.Settings.Groups.Insert(targetIndex, group);

                return group;
            }

            return this.Retriever.GetPositioningGroup(parameters);
        }
    }
}
