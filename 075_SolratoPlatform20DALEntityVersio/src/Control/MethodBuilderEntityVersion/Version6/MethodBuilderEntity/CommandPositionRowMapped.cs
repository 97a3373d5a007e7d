/*
 * Gives a position row that refers to another ICommandPositionRow through
 * CommandPositionRowBackingObject while holding its own set of the same row fields and channel
 * list. Nothing in the class keeps the wrapper and its backing row in step.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
  /// <summary>
  /// The backing object and Channels are interface-typed, so the concrete row and channel classes
  /// they may hold are listed for the serializer.
  /// </summary>
  [KnownType(typeof (CommandChannelCycleData))]
  [KnownType(typeof (CommandChannelCycleDataMapped))]
  [KnownType(typeof (CommandChannelCycleDataMappedSingleCycleKinetics))]
  [KnownType(typeof (CommandPositionRow))]
  [DataContract]
  public class CommandPositionRowMapped : ICommandPositionRow
  {
    [DataMember]
    public ICommandPositionRow CommandPositionRowBackingObject { get; set; }

    [DataMember]
    public List<ICommandChannelCycleData> Channels { get; set; }

    [DataMember]
    public PositionRowType PositionRowType { get; set; }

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

    [DataMember]
    public bool IsImportedPosition { get; set; }
  }
}
