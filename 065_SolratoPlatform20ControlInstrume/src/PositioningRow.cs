/*
 * Represents one row to be positioned: its cycle, priority, series, optional locked position,
 * group and content, plus mix well and deposition row links set after construction. A well writes
 * its dead volume onto each row it takes. GetVolume on a row linked to a mix row adds a share of
 * that mix row's dead volume, so the mix row must be placed before the rows mixing into it.
 * CanPoolRows decides whether two rows may share a well, and CompareTo orders rows by priority.
 */
using System;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Resources;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
    public sealed class PositioningRow : IComparable<PositioningRow>
    {
        /// <summary>
        /// Series id marking a row that belongs to no series; IsSeriesRow compares against it.
        /// </summary>
        public const int NoSeries = -1;
        private readonly int _volume;

        public PositioningRow(int cycle, int id, long priority, SeriesInfo series, InjectPosition position, PositioningRowGroup group, PositionRowType type, OptimizedRowContent content, int volume, int mixFraction, bool treatAsUnlockedWhenLinking, bool isInCycleWithLockedRow)
        {
            Cycle = cycle;
            Id = id;
            Priority = priority;
            Series = series;
            Position = position;
            Group = group ?? throw new ArgumentNullException(nameof(group));
            Type = type;
            Content = content;
            _volume = volume;
            MixFraction = mixFraction;
            TreatAsUnlockedWhenLinking = treatAsUnlockedWhenLinking;
            IsInCycleWithLockedRow = isInCycleWithLockedRow;
            // A row is locked only when its position is neither null nor NoViablePosition.
            HasLockedPosition = Position != null && Position != InjectPosition.NoViablePosition;
        }

        public int Cycle { get; }

        public int Id { get; }

        public long Priority { get; }

        public SeriesInfo Series { get; }

        public long SeriesId => Series.Id;

        public InjectPosition Position { get; }

        public bool HasLockedPosition { get; }

        public PositioningRowGroup Group { get; }

        public PositionRowType Type { get; }

        public OptimizedRowContent Content { get; }

        /// <summary>
        /// Returns the row's own volume plus its share of the linked mix row's dead volume; without
        /// a mix row the own volume comes back unchanged.
        /// </summary>
        public int GetVolume(IErrorReporter errorReporter)
        {
            if (MixRow == null)
            {
                return _volume;
            }
            // Zero or less is what an unplaced mix row holds, since wells set it when taking a row
            // and reset it to zero on removal. If the mix row already has an error, this row is
            // marked MixError and falls back to its own volume; otherwise the call throws.
            if (MixRow.DeadVolume <= 0)
            {
                if (errorReporter.RowHasError(MixRow.Id))
                {
                    errorReporter.ReportError(Id, ErrorType.MixError);
                    return _volume;
                }
                throw new InvalidOperationException("Attempted to position a mix solution before positioning its mix well. This is will cause problems when calculating volumes.");
            }
            // The share is MixFraction percent of the dead volume, rounded up: volume 50, dead
            // volume 15 and MixFraction 10 give 50 + ceil(1.5) = 52.
            return _volume + (int)Math.Ceiling((double)MixRow.DeadVolume*MixFraction/100.0);
        }

        /// <summary>
        /// Set by the well holding this row and read through MixRow by rows that mix into it.
        /// </summary>
        private int DeadVolume { get; set; }
        public int MixFraction { get; }

        public bool TreatAsUnlockedWhenLinking { get; }

        public bool IsInCycleWithLockedRow { get; }

        /// <summary>
        /// A locked row counts as unlocked for linking when TreatAsUnlockedWhenLinking is set.
        /// </summary>
        public bool TreatAsLockedWhenLinking => HasLockedPosition && !TreatAsUnlockedWhenLinking;

        public PositioningRow MixRow { get; private set; }

        public PositioningRow DepositionRow { get; private set; }

        public bool IsMixWellRow => Group.RequiredCapabilities.HasFlag(WellGroupingCapabilities.AllowsMix);

        public bool IsReturnWellRow => Group.RequiredCapabilities.HasFlag(WellGroupingCapabilities.AllowsReturn);

        public bool IsSeriesRow => SeriesId != NoSeries;

        /// <summary>
        /// A null argument leaves any existing link in place, so this method can set a link but
        /// never clear it.
        /// </summary>
        public void LinkMixWellRow(PositioningRow mixRow)
        {
            if (mixRow != null)
            {
                MixRow = mixRow;
            }
        }

        /// <summary>
        /// As with the mix link, null is ignored.
        /// </summary>
        public void LinkDepositionRow(PositioningRow depositionRow)
        {
            if (depositionRow != null)
            {
                DepositionRow = depositionRow;
            }
        }

        public void SetDeadVolume(int deadVolume)
        {
            DeadVolume = deadVolume;
        }

        public void Clear()
        {
            DeadVolume = 0;
        }

        /// <summary>
        /// Returns NoError when the rows may share a well and LockCannotPool otherwise. The same
        /// instance always pools with itself, and any other two rows must have the same group and
        /// content.
        /// </summary>
        public static ErrorType CanPoolRows(PositioningRow a, PositioningRow b)
        {
            if (a == b)
            {
                return ErrorType.NoError;
            }

            if (a.Group != b.Group)
            {
                return ErrorType.LockCannotPool;
            }

            if (a.Content != b.Content)
            {
                return ErrorType.LockCannotPool;
            }
            // In a group without pooling, two rows can share a well only if both are locked to a
            // position.
            if (!a.Group.AllowPooling)
            {
                if (!a.HasLockedPosition || !b.HasLockedPosition)
                {
                    return ErrorType.LockCannotPool;
                }
            }
            // Two locked rows may never share a well when either one is a mix well row or a return
            // well row.
            if (a.HasLockedPosition && b.HasLockedPosition)
            {
                if (a.IsMixWellRow || b.IsMixWellRow)
                {
                    return ErrorType.LockCannotPool;
                }
            }
            if (a.HasLockedPosition && b.HasLockedPosition)
            {
                if (a.IsReturnWellRow || b.IsReturnWellRow)
                {
                    return ErrorType.LockCannotPool;
                }
            }

            return ErrorType.NoError;
        }

        /// <summary>
        /// Orders by Priority ascending; a null other throws.
        /// </summary>
        public int CompareTo(PositioningRow other)
        {
            return Priority.CompareTo(other.Priority);
        }

        public override string ToString()
        {
            return FormattableString.Invariant($"Row {Id} (Cycle {Cycle}) with content {Content.Optimized}");
        }
    }
}
