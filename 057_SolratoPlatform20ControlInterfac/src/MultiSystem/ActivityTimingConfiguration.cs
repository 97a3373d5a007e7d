/*
 * Holds a set of integer activity durations for aborting, docking, undocking, temperature and
 * buffer changes; the code does not fix their unit. Merge combines two configurations field by
 * field, treating zero as unset and falling back to the other side.
 */
namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    public sealed class ActivityTimingConfiguration
    {
        public int AbortTime { get; }

        public int AbortWithWashTime { get; }

        public int DockTime { get; }

        public int ChangeSolutionsAfterDockTime { get; }

        public int UndockTime { get; }

        public int SetTempTime { get; }

        public int SetRackTempTime { get; }

        public int ChangeBufferPositionTime { get; }

        public ActivityTimingConfiguration(int abortTime, int abortWithWashTime, int dockTime, int changeSolutionsAfterDockTime, int undockTime, int setTempTime, int setRackTempTime, int changeBufferPositionTime)
        {
            AbortTime = abortTime;
            AbortWithWashTime = abortWithWashTime;
            DockTime = dockTime;
            ChangeSolutionsAfterDockTime = changeSolutionsAfterDockTime;
            UndockTime = undockTime;
            SetTempTime = setTempTime;
            SetRackTempTime = setRackTempTime;
            ChangeBufferPositionTime = changeBufferPositionTime;
        }

        /// <summary>
        /// A null side returns the other side as the same instance, not a copy, and two nulls
        /// return null. Otherwise a wins on each field: a.DockTime 0 and b.DockTime 30 give 30,
        /// while 20 and 30 give 20.
        /// </summary>
        public static ActivityTimingConfiguration Merge(ActivityTimingConfiguration a, ActivityTimingConfiguration b)
        {
            if (a == null)
            {
                return b;
            }

            if (b == null)
            {
                return a;
            }

            return new ActivityTimingConfiguration(
                SelectTime(a.AbortTime, b.AbortTime),
                SelectTime(a.AbortWithWashTime, b.AbortWithWashTime),
                SelectTime(a.DockTime, b.DockTime),
                SelectTime(a.ChangeSolutionsAfterDockTime, b.ChangeSolutionsAfterDockTime),
                SelectTime(a.UndockTime, b.UndockTime),
                SelectTime(a.SetTempTime, b.SetTempTime),
                SelectTime(a.SetRackTempTime, b.SetRackTempTime),
                SelectTime(a.ChangeBufferPositionTime, b.ChangeBufferPositionTime));
        }

        static int SelectTime(int a, int b)
        {
            // Zero counts as unset, so b is used only when a is exactly 0; any other value of a,
            // negative included, is kept.
            return a == 0 ? b : a;
        }
    }
}
