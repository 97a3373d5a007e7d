using Solrato.Platform20.Control.MethodRun;
using Solrato.Platform20.Control.MethodRun.Utils;
using System;

namespace Solrato.Platform20.Control.InstrumentManagement.Handlers
{
    /// <summary>
    /// Counts how often the sample compartment door opens and how long it stays open, along with
    /// pause time, for one hotel cycle.
    /// </summary>
    internal class SampleHotelCycleEventSource
    {
        public ITimekeeper PauseTimer => _pauseTimer;

        public SampleHotelCycleEventSource(ITimekeeper pauseTimer, ITimekeeper openDoorTimer, DoorOpenedChangedCallback doorOpenChangedCallback)
        {
            _pauseTimer = pauseTimer;
            _openDoorTimer = openDoorTimer;
            _doorOpenChangedCallback = doorOpenChangedCallback;
        }

        public SampleHotelCycleEventSource(DoorOpenedChangedCallback doorOpenedChangedCallback) : this(new Timekeeper(), new Timekeeper(), doorOpenedChangedCallback)
        {
        }

        public bool IsDoorOpen {
            get => _isDoorOpen; 
            set { 
                // Setting the same value again does nothing, so the open count and the callback
                // react only to real changes.
                if (_isDoorOpen == value) return;
                lock (this) {
                    _isDoorOpen = value;
                    if (_isDoorOpen) {
                        _openDoorTimer.Start();   // Begin timing when door opens (or continue timing if door already opened)
                        _openDoorCount++;
                    } else {
                        _openDoorTimer.Stop();  // Stop timing when door closes (or remain stopped if already closed)
                    }
                    // Reports only the whole seconds gained since the last report. Example: 4.9 s
                    // accumulated gives 4, then 7.2 s gives 3 more, for 7 reported in total.
                    var accumulatedOpenDoorTimeSeconds = (int)(_openDoorTimer.ElapsedMilliseconds) / 1000;
                    var openDoorTimeInSecondsSinceLastInstrumentUpdate = accumulatedOpenDoorTimeSeconds - _reportedOpenDoorTimeSeconds;
                    _reportedOpenDoorTimeSeconds = accumulatedOpenDoorTimeSeconds;
                    _doorOpenChangedCallback?.Invoke(_isDoorOpen, openDoorTimeInSecondsSinceLastInstrumentUpdate);
                }
            }
        }


        public HotelCycleEventData GetAccumulatedCycleEventData()
        {
            lock (this) {
                return new HotelCycleEventData(_isDoorOpen, _openDoorCount, TimeSpan.FromMilliseconds(_openDoorTimer.ElapsedMilliseconds), TimeSpan.FromMilliseconds(_pauseTimer.ElapsedMilliseconds));
            }
        }

        public void ResetAccumulatedCycleEventData()
        {
            lock (this) {
                if (_isDoorOpen) {
                    // An open door at reset counts as the first opening of the new cycle, and its
                    // timer restarts from zero while still running.
                    _openDoorCount = 1;        // The door is already opened.  Set to 1 and restart the open-door timer
                    _openDoorTimer.Restart();
                } else {
                    _openDoorCount = 0;        // The door is currently closed.  Set to zero and stop the open-door timer
                    _openDoorTimer.Reset();
                }
                _pauseTimer.Reset();           // The timer for pause is always stopped and set to zero
                // Clears the reported baseline together with the timer, so the next callback's
                // delta does not turn negative.
                _reportedOpenDoorTimeSeconds = 0;
            }
        }

        public delegate void DoorOpenedChangedCallback(bool isDoorOpen, int doorOpenTimeInSeconds);

        private readonly ITimekeeper _pauseTimer;
        private readonly ITimekeeper _openDoorTimer;
        private readonly DoorOpenedChangedCallback _doorOpenChangedCallback;
        int _reportedOpenDoorTimeSeconds = 0;
        bool _isDoorOpen = false;
        int _openDoorCount = 0;

    }
}
