/*
 * Describes an imported vial position that is either a plate row and column or a named bottle. A
 * bottle position is built at row 0, column 0 and is marked by a Bottle value other than
 * Bottle.None. Equality, hashing, ordering and text all check the bottle first. They fall back to
 * the base VialPosition behaviour only when no bottle is set.
 */
using System;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public class ImportedVialPosition : VialPosition
    {
        public Bottle Bottle { get; }
        public bool IsBottle => Bottle != Bottle.None;

        public ImportedVialPosition(int row, int column) : base(row, column)
        {
        }

        public ImportedVialPosition(Bottle bottle) : base(0,0)
        {
            Bottle = bottle;
        }

        /// <summary>
        /// A bottle counts as used by every channel; a plate position matches only when its channel
        /// number for the given plate layout equals channelNumber.
        /// </summary>
        public bool IsUsedByChannelNumber(int channelNumber, bool is96Plate)
        {
            if (IsBottle)
            {
                return true;
            }
            return ChannelNumber(is96Plate) == channelNumber;
        }
        
        protected bool Equals(ImportedVialPosition other)
        {
            if ( other == null)
                return false;

            if (Bottle != other.Bottle)
                return false;

            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj.GetType() == typeof(ImportedVialPosition))
            {
                return this.Equals((ImportedVialPosition) obj);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (Bottle != Bottle.None)
            {
                // The hash depends on the bottle alone, so two positions with the same bottle hash
                // alike whatever their row and column.
                return (int) (0x4000 + Bottle);
            }
            return base.GetHashCode();
        }

        public override int CompareTo(object obj)
        {
            if (obj == null) return 1;

            var other = obj as ImportedVialPosition;
            if (other != null)
            {
                if (Bottle == other.Bottle)
                {
                    if (Bottle == Bottle.None)
                    {
                        return base.CompareTo(obj);
                    }

                    return 0;
                }

                // Different bottles are ordered by their Bottle enum value; equal bottles have
                // already returned above.
                return Bottle >= other.Bottle ? 1 : -1;
            }

            return base.CompareTo(obj);
        }

        public override string ToString()
        {
            if (Bottle != Bottle.None)
            {
                return Bottle.ToString();
            }
            else
            {
                return base.ToString();
            }
        }
    }
}
