/*
 * Stores a zero-based row and column within a rack and orders positions column first, then row.
 * The ordering drives CompareTo and all six comparison operators, while Equals and GetHashCode
 * compare row and column directly. The plate-type helpers turn a column into a channel number and
 * tell the right-hand column of a pair apart.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.Common.Positioning.Positions
{
    [DataContract]
    public class VialPosition : IComparable
    {
        [DataMember]
        public int Row { get; private set; }
        [DataMember]
        public int Column { get; private set; }

        public VialPosition(int row, int column) {
            Row = row;
            Column = column;
        }

        /// <summary>
        /// On a plate that is not 96-well, each pair of columns shares one channel, so columns 0–1
        /// give 1 and columns 2–3 give 2. On a 96-well plate the channel is simply column + 1, so
        /// column 5 gives 6.
        /// </summary>
        public int ChannelNumber(bool is96Plate) {
            if (!is96Plate) {
                return Column / 2 + 1;
            }
            
            return Column + 1;
        }

        public bool IsRightPosition(bool is96Plate) {
            // Odd columns are the second column of each pair, so this is only ever true for plates
            // that are not 96-well.
            return !is96Plate && Column % 2 == 1;
        }

        protected bool Equals(VialPosition other) {
            if (other == null) {
                return false;
            }

            return Row == other.Row && Column == other.Column;
        }

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((VialPosition)obj);
        }

        public override int GetHashCode() {
            return (Row * 397) ^ Column;
        }

        public virtual int CompareTo(object obj) {
            if (obj == null) {
                return 1;
            }
            var comp = obj as VialPosition;
            if (comp != null) {
                // Column is compared before row, so row 5 of column 0 sorts before row 0 of column
                // 1.
                if (Column > comp.Column) {
                    return 1;
                }
                if (Column < comp.Column) {
                    return -1;
                }
                if (Row > comp.Row) {
                    return 1;
                }
                if (Row < comp.Row) {
                    return -1;
                }
                return 0;
            }
            throw new ArgumentException("Object is not a VialPosition");
        }

        #region comparison operators

        public static bool operator <(VialPosition a, VialPosition b) {
            return (a.CompareTo(b)) < 0;
        }

        public static bool operator >(VialPosition a, VialPosition b) {
            return (a.CompareTo(b)) > 0;
        }

        public static bool operator <=(VialPosition a, VialPosition b) {
            return (a.CompareTo(b)) <= 0;
        }

        public static bool operator >=(VialPosition a, VialPosition b) {
            return (a.CompareTo(b)) >= 0;
        }

        /// <summary>
        /// A null left side equals only a null right side. A non-null left side against null gets 1
        /// from CompareTo, so the result is false.
        /// </summary>
        public static bool operator ==(VialPosition a, VialPosition b) {
            if (ReferenceEquals(a, null)) {
                return ReferenceEquals(b, null);
            }
            return (a.CompareTo(b)) == 0;
        }

        public static bool operator !=(VialPosition a, VialPosition b) {
            return !(a == b);
        }
        #endregion comparison operators

        public override string ToString() {
            // Column must be 0–15 to index the 16 letters, and the row is shown one-based, so row
            // 2, column 3 prints "D3".
            const string ALPHABET = "ABCDEFGHIJKLMNOP";
            return ALPHABET[Column] + (Row + 1).ToString();
        }
    }
}
