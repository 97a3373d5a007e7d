/*
 * Presents another position row through a separate channel list. Row type, inject number, contact
 * time, mix fraction, flow rate, dissociation time, deposition volume and incubation time are read
 * live from the backing row, and their setters drop any value. Position id, lock, error
 * information, imported flag and channels belong to this object, so locking or positioning here
 * leaves the backing row untouched.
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

    [DataContract(Name = "CommandPositionRowMapped")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>
        /// Leaves both the backing row and Channels null; the read-through getters, LockToPosition
        /// and IsUsingVial throw until they are set.
        /// </summary>
        public CommandPositionRowMapped()
        {
        }

        /// <summary>
        /// Channels starts empty rather than copied from the backing row, and holds nothing until
        /// channels are added.
        /// </summary>
        public CommandPositionRowMapped(ICommandPositionRow commandPositionRow)
        {
            CommandPositionRowBackingObject = commandPositionRow;
            this.Channels = new List<ICommandChannelCycleData>();
        }

        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        public List<ICommandChannelCycleData> Channels { get; set; }

        public PositionRowType PositionRowType
        {
            get { return CommandPositionRowBackingObject.PositionRowType; }
            set { }
        }

        public int InjectNumber
        {
            get { return CommandPositionRowBackingObject.InjectNumber; }
            set { }
        }

        public int PositionId { get; set; }

        public int ContactTime
        {
            get { return CommandPositionRowBackingObject.ContactTime; }
            set { }
        }

        public int MixFraction
        {
            get { return CommandPositionRowBackingObject.MixFraction; }
            set { }
        }

        public int FlowRate
        {
            get { return CommandPositionRowBackingObject.FlowRate; }
            set { }
        }

        public int DissociationTime
        {
            get { return CommandPositionRowBackingObject.DissociationTime; }
            set { }
        }

        public int DepositionVolume { get { return CommandPositionRowBackingObject.DepositionVolume; } set { } }

        public int IncubationTime { get { return CommandPositionRowBackingObject.IncubationTime; } set { } }

        /// <summary>
        /// Not shared with the backing row, so this row can be locked while the backing row is not.
        /// </summary>
        public bool PositionLocked { get; set; }

        public ErrorInfo ErrorInformation { get; set; }

        public bool IsImportedPosition { get; set; }

        /// <summary>
        /// Sets channel 1 of this row's own list; throws if that list has no channel 1.
        /// </summary>
        public void LockToPosition(InjectPosition position)
        {
            Channels.First(x => x.ChannelNumber == 1).SolutionPosition = position;
            PositionLocked = true;
        }

	    public bool IsUsingVial(InjectPosition vialPosition)
	    {
		    return this.Channels.Any(c => c.SolutionPosition != null && c.SolutionPosition.Equals(vialPosition));
	    }
	}
}
