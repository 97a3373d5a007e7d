/*
 * Exposes the positioning group a command holds through a retriever function chosen by the caller.
 * The retriever is evaluated on every access, so the model follows reassignments of the group.
 */
using System;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public class PositioningGroupModel : IPositioningGroupModel
    {
        private BaseCommand Command { get; }
        private Func<BaseCommand, PositioningGroup> GroupRetriever { get; }

        public PositioningGroupModel(BaseCommand command, Func<BaseCommand, PositioningGroup> groupRetriever)
        {
            Command = command;
            GroupRetriever = groupRetriever ?? throw new ArgumentNullException(nameof(groupRetriever));
        }

        public PositioningGroup PositioningGroupDataModel => GroupRetriever(Command);
        /// <summary>
        /// Both properties dereference the retrieved group, so they throw when the retriever
        /// returns null for a command without a group.
        /// </summary>
        public PositioningGroupType GroupType { get => PositioningGroupDataModel.GroupType; set => PositioningGroupDataModel.GroupType = value; }
        public int GroupIndex => PositioningGroupDataModel.GroupIndex;
    }
}
