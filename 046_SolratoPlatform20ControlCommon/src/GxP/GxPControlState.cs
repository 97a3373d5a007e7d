/*
 * Keeps the GxP locking state as one flags value with two independent bits: marked for locking,
 * and locked. Both booleans are read with HasFlag and written by setting or clearing one bit at a
 * time, so changing one bit leaves the other as it was.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.Common.GxP
{
    public sealed class GxPControlState
    {
        public GxPControlState(bool isMarkedForLocking, bool isLocked)
        {
            // Starts from the default flags value and applies each bit in turn, so two false
            // arguments leave Flags empty.
            MarkForLocking(isMarkedForLocking);
            Lock(isLocked);
        }

        public GxPControlState(GxpLockFlags flags)
        {
            Flags = flags;
        }

        public GxpLockFlags Flags { get; set; }

        public bool IsMarkedForLocking => Flags.HasFlag(GxpLockFlags.MarkedForLocking);

        public bool IsLocked => Flags.HasFlag(GxpLockFlags.Locked);

        public void MarkForLocking(bool mark)
        {
            Set(mark, GxpLockFlags.MarkedForLocking);
        }

        public void Lock(bool @lock)
        {
            Set(@lock, GxpLockFlags.Locked);
        }

        private void Set(bool set, GxpLockFlags flag)
        {
            // Setting ORs the bit in, and clearing masks it out through a byte cast. With both
            // bits set, Lock(false) leaves only MarkedForLocking.
            if (set)
                Flags |= flag;
            else
                Flags = (GxpLockFlags)((byte)Flags & ~(byte)flag);
        }

        /// <summary>
        /// Lets a plain flags value be used wherever a state object is expected, creating a new
        /// instance each time.
        /// </summary>
        [SuppressMessage("Usage", "CA2225:Operator overloads have named alternates", Justification = "Not needed")]
        public static implicit operator GxPControlState(GxpLockFlags flags)
        {
            return new GxPControlState(flags);
        }
    }
}
