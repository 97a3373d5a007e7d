/*
 * Pairs a positioning row with the volume requested for it. It exposes the row's lock, pooling,
 * mix and return flags so a well can judge the request without reaching into the row. A request
 * counts as faked when its row id is zero or negative.
 */
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public readonly struct PositioningRequest
    {
        public PositioningRequest(PositioningRow row, int volume)
        {
            Row = row;
            Volume = volume;
        }

        public PositioningRow Row { get; }

        public int Volume { get; }

        public bool AllowsPooling => Row.Group.AllowPooling;

        public InjectPosition LockedPosition => Row.Position;

        public bool IsForLockedPosition => Row.HasLockedPosition;

        public bool TreatAsLockedWhenLinking => Row.TreatAsLockedWhenLinking;

        public bool IsForMixWell => Row.IsMixWellRow;

        public bool IsForReturnWell => Row.IsReturnWellRow;

        public int RowId => Row.Id;

        public bool IsFaked => RowId <= 0;
    }
}
