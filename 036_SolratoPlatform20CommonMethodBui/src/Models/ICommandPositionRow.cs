/*
 * One position row for a command. It holds per-channel cycle data, injection number and position
 * id, integer timing and volume settings such as contact time, flow rate and dissociation time,
 * and lock, import and error state. LockToPosition and IsUsingVial work on InjectPosition values.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public interface ICommandPositionRow
    {
        List<ICommandChannelCycleData> Channels { get; }
        PositionRowType PositionRowType { get; set; }
        int InjectNumber { get; set; }
        int PositionId { get; set; }
        int ContactTime { get; set; }
        int MixFraction { get; set; }
        int FlowRate { get; set; }
        int DissociationTime { get; set; }
        int DepositionVolume { get; set; }
        int IncubationTime { get; set; }
        bool PositionLocked { get; set; }
        ErrorInfo ErrorInformation { get; set; }
        bool IsImportedPosition { get; set; }

        void LockToPosition(InjectPosition position);
        bool IsUsingVial(InjectPosition vialPosition);
    }
}
