/*
 * Presents another position row for single cycle kinetics with its own channel list. Row type,
 * contact time, mix fraction, flow rate, dissociation time, deposition volume and incubation time
 * are read from the backing row and their setters drop values. Unlike the other mapped row,
 * InjectNumber is stored here, so each mapped row can carry its own inject number.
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

    [DataContract(Name = "CommandPositionRowMappedSingleCycleKinetics")]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    public class CommandPositionRowMappedSingleCycleKinetics : ICommandPositionRow
    {
        /// <summary>
        /// Leaves the backing row and Channels null until they are assigned.
        /// </summary>
        public CommandPositionRowMappedSingleCycleKinetics()
        {
        }

        /// <summary>
        /// InjectNumber starts at 0 instead of the backing row's number, so lookups by inject match
        /// 0 until it is set.
        /// </summary>
        public CommandPositionRowMappedSingleCycleKinetics(ICommandPositionRow commandPositionRow)
        {
            CommandPositionRowBackingObject = commandPositionRow;
            Channels = new List<ICommandChannelCycleData>();
        }

        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        public List<ICommandChannelCycleData> Channels { get; set; }

        public PositionRowType PositionRowType
        {
            get { return CommandPositionRowBackingObject.PositionRowType; }
            set { }
        }

        /// <summary>
        /// Settable, so CommandCycleData.GetFirstRowOfInjectAndType matches this value rather than
        /// the backing row's.
        /// </summary>
        public int InjectNumber { get; set; }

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

        public bool PositionLocked { get; set; }

        public ErrorInfo ErrorInformation { get; set; }

        public bool IsImportedPosition { get; set; }

        /// <summary>
        /// Sets channel 1 in this row's own channels and throws if none has that number.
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
