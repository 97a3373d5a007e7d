/*
 * Read-only snapshot of hotel door state for a cycle event: whether the door is open, how often it
 * was opened, and accumulated open-door and tray-swap pause times, all set once by the
 * constructor.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun
{
    public class HotelCycleEventData
    {
        public bool IsDoorOpen { get; private set; }
        public int OpenDoorCount { get; private set; }
        public TimeSpan AccumulatedOpenDoorTime { get; private set; }
        public TimeSpan AccumulatedTraySwapPauseTime { get; private set; }
        public HotelCycleEventData(bool isDoorOpen, int openDoorCount, TimeSpan accumulatedOpenDoorTime, TimeSpan accumulatedTraySwapPauseTime)
        {
            IsDoorOpen = isDoorOpen;
            OpenDoorCount = openDoorCount;
            AccumulatedOpenDoorTime = accumulatedOpenDoorTime;
            AccumulatedTraySwapPauseTime = accumulatedTraySwapPauseTime;
        }
    }
}
