/*
 * Wraps another position row as a backing object while carrying a full set of row values of its
 * own. Nothing forwards to the backing row, so the two sets can differ once either one is changed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// <see cref="ICommandPositionRow"/>
    /// </summary>
    [DataContract]
    [KnownType(typeof(CommandChannelCycleData))]
    [KnownType(typeof(CommandChannelCycleDataMapped))]
    [KnownType(typeof(CommandChannelCycleDataMappedSingleCycleKinetics))]
    [KnownType(typeof(CommandPositionRow))]

    public class CommandPositionRowMapped : ICommandPositionRow
    {
        /// <summary>
        /// The backing object is interface-typed, and registering CommandPositionRow lets a plain
        /// row be read back here. This class uses the default contract name
        /// CommandPositionRowMapped, unlike the CommandPositionRowEntity name on the plain row.
        /// </summary>
        [DataMember]
        public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

        #region ICommandPositionRow Members
        [DataMember]
        public List<ICommandChannelCycleData> Channels { get; set; }
        [DataMember]
        public Control.MethodBuilderEntityRoot.PositioningEntity.PositionRowType PositionRowType { get; set; }
        [DataMember]
        public int InjectNumber { get; set; }
        [DataMember]
        public int PositionId { get; set; }
        [DataMember]
        public int ContactTime { get; set; }
        [DataMember]
        public int MixFraction { get; set; }
        [DataMember]
        public int FlowRate { get; set; }
        [DataMember]
        public int DissociationTime { get; set; }
        [DataMember]
        public bool PositionLocked { get; set; }
        /// <summary>
        /// Whether the row is an imported position row, that is the positionId isn't from library
        /// </summary>
        [DataMember]
        public bool IsImportedPosition { get; set; }
        #endregion
    }
}
