/*
 * Tracks flow-rate changes as a millisecond timeline and answers which flow applies at a time
 * given in seconds. AddFlowRate keeps the list sorted, and GetFlowRateAtTime either returns the
 * latest rate directly or scans the list backward.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun
{
    internal class FlowChangeManager
    {
        #region FlowChange
        class FlowChange
        {
            public readonly int TimeMs;
            public readonly float Flow;

            public FlowChange(int atTimeMS, float newFlow)
            {
                TimeMs = atTimeMS;
                Flow = newFlow;
            }
        }
        #endregion

        float? _initialFlowRate;
        List<FlowChange> _list = new List<FlowChange>();

        float _lastFlowRate;
        public float FlowRate { get { return _lastFlowRate; } }

        int _lastChangeTimeMs;


        public FlowChangeManager()
        {
        }
        public FlowChangeManager(float initialFlow)
        {
            _initialFlowRate = initialFlow;
            _lastFlowRate = initialFlow;
        }

        public void AddFlowRate(int timeMillis, float flow)
        {
            // The first added rate becomes the initial rate when no constructor value was given;
            // with the parameterless constructor the last rate starts at 0.
            if (_initialFlowRate == null)
                _initialFlowRate = flow;
            if (timeMillis >= _lastChangeTimeMs)
            {
                // A repeat of the current rate within 0.0001 is dropped, so the list records only
                // actual changes.
                if (Math.Abs(flow - _lastFlowRate) < 0.0001)    // no change
                    return;
                _list.Add(new FlowChange(timeMillis, flow));
                _lastChangeTimeMs = timeMillis;
                _lastFlowRate = flow;
                return;
            }

            // An earlier time goes after the latest entry at or before it, or to the front; last
            // rate and time stay unchanged.
            int insertIndex = 0;
            for (int k = _list.Count - 2; k >= 0; --k)
            {
                if (_list[k].TimeMs <= timeMillis)
                {
                    insertIndex = k + 1;
                    break;
                }
            }
            _list.Insert(insertIndex, new FlowChange(timeMillis, flow));
        }

        public float GetFlowRateAtTime(float time, out bool isLastFlowRate)
        {
            // Truncates to whole milliseconds, e.g. 1.2345 s gives 1234.
            int timeMs = (int)(1000 * time);
            if (timeMs >= _lastChangeTimeMs)
            {
                isLastFlowRate = true;
                return _lastFlowRate;
            }
            isLastFlowRate = false;
            for (int k = _list.Count - 1; k >= 0; --k)
            {
                if (_list[k].TimeMs <= timeMs)
                    return _list[k].Flow;
            }
            // Example: initial 10, change to 20 at 5000 ms; time 3.0 finds no earlier entry and
            // returns 10.
            return _initialFlowRate.GetValueOrDefault();
        }

        public float GetFlowRateAtTime(float time)
        {
            bool isLast;
            return GetFlowRateAtTime(time, out isLast);
        }
    }
}
