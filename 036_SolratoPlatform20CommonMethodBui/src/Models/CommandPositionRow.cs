/*
 * Holds one position row: its type, inject number, timing and flow settings, lock and error state,
 * and the channel cycle data objects for its channels. Locking writes the given position to
 * channel 1 and marks the row locked; IsUsingVial checks whether any channel sits at a given
 * position.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
    using Solrato.Platform20.Common.Positioning;
    using Solrato.Platform20.Common.Positioning.Positions;

    [DataContract(Name = "CommandPositionRow")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    public class CommandPositionRow : ICommandPositionRow
    {
        /// <summary>
        /// Starts with an empty channel list, so channels can be added and searched without a null
        /// check.
        /// </summary>
        public CommandPositionRow()
        {
            this.Channels = new List<ICommandChannelCycleData>();
        }

        public List<ICommandChannelCycleData> Channels { get; set; }

        public PositionRowType PositionRowType { get; set; }

        public int InjectNumber { get; set; }

        public int PositionId { get; set; }

        public int ContactTime { get; set; }

        public int MixFraction { get; set; }

        public int FlowRate { get; set; }

        public int DissociationTime { get; set; }

        public int DepositionVolume { get; set; }

        public int IncubationTime { get; set; }

        public bool PositionLocked { get; set; }

        public ErrorInfo ErrorInformation { get; set; }

        public bool IsImportedPosition { get; set; }

        /// <summary>
        /// Throws InvalidOperationException if no channel has number 1; other channels keep their
        /// positions.
        /// </summary>
        public void LockToPosition(InjectPosition position)
        {
            Channels.First(x => x.ChannelNumber == 1).SolutionPosition = position;
            PositionLocked = true;
        }

	    /// <summary>
	    /// Channels without a position are skipped, and an empty channel list gives false.
	    /// </summary>
	    public bool IsUsingVial(InjectPosition vialPosition)
        {
            return this.Channels.Any(c => c.SolutionPosition != null && c.SolutionPosition.Equals(vialPosition));
        }
	}
}
