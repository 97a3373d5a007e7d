/*
 * Contract shared by the position row types: channel list, placement numbers, timing, mix
 * fraction, flow rate, and lock and import flags. It carries no serialization attributes, so each
 * implementing class decides what is stored.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    /// <summary>
    /// One position row of a command: plain, mapped or single-cycle-kinetics.
    /// </summary>
    public interface ICommandPositionRow
    {
        List<ICommandChannelCycleData> Channels { get; set; }
        PositionRowType PositionRowType { get; set; }
        int InjectNumber { get; set; }
        int PositionId { get; set; }
        int ContactTime { get; set; }
        int MixFraction { get; set; }
        int FlowRate { get; set; }
        int DissociationTime { get; set; }
        bool PositionLocked { get; set; }
        bool IsImportedPosition { get; set; }
    }
}
