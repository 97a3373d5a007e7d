/*
 * Keeps a history of zoom ranges for a chart's zoomable axes so zooming can be stepped back.
 * PushState saves the current min and max of every zoomable X axis, then every Y axis, as one
 * frame. RestoreState pops frames until one is legal for the present axes, applies its ranges and
 * returns true. Frames it skips are discarded; if none qualifies, the stack ends empty and it
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Range = Solrato.Platform20.Common.JalviRo.Api.Range;

namespace Solrato.Platform20.Common.JalviRo.Component.Helpers
{
    internal class ZoomStack
    {
        public void PushState(Component.SubViews.ChartArea chart)
        {
            _stack.Push(CurrentState(chart));
        }

        public bool RestoreState(Component.SubViews.ChartArea chart)
        {
            var currentState = CurrentState(chart);

            while (_stack.Count > 0)
            {
                var stackFrame = _stack.Pop();

                if (IsLegalFrame(stackFrame, currentState))
                {
                    ZoomOutToStackFrame(stackFrame);
                    return true;
                }
            }

            return false;
        }

        public void Clear()
        {
            _stack.Clear();
        }

        private static bool IsLegalFrame(List<ZoomState> stackFrame, List<ZoomState> currentState)
        {
            var stackFrameAxes = from s in stackFrame select s.Axis;
            // Every axis in the frame must still be zoomable. Current axes that the frame lacks
            // are left untouched when it is applied.
            var allAxesAreInCurrentState = stackFrameAxes.All(axis => (from cs in currentState select cs.Axis).Contains(axis));

            if (!allAxesAreInCurrentState)
            {
                return false;
            }

            // A frame equal to the current view would change nothing, so it is skipped.
            if (IsAllSame(stackFrame, currentState))
            {
                return false;
            }

            return IsAllStricktlySmaller(stackFrame, currentState);
        }

        private static bool IsAllStricktlySmaller(List<ZoomState> stackFrame, List<ZoomState> currentState)
        {
            foreach (var state in stackFrame)
            {
                var current = currentState.First(cs => cs.Axis == state.Axis).Range;

                // The saved range must contain the current range on every axis. Saved [0, 100]
                // with current [20, 60] passes; current [20, 120] fails.
                if (state.Range.Min > current.Min || state.Range.Max < current.Max)
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsAllSame(List<ZoomState> stackFrame, List<ZoomState> currentState)
        {
            foreach (var state in stackFrame)
            {
                var current = currentState.First(cs => cs.Axis == state.Axis).Range;

                // double.Epsilon is the smallest positive double, so this is in effect an exact
                // comparison.
                if (Math.Abs(state.Range.Min - current.Min) > double.Epsilon || Math.Abs(state.Range.Max - current.Max) > double.Epsilon)
                {
                    return false;
                }
            }

            return true;
        }

        private static void ZoomOutToStackFrame(IEnumerable<ZoomState> stackFrame)
        {
            foreach (var zoomState in stackFrame)
            {
                zoomState.Axis.SetAxisMinMax(zoomState.Range);
            }
        }

        private static List<ZoomState> CurrentState(Component.SubViews.ChartArea chart)
        {
            return (from axis in chart.ZoomableXAxes.Concat(chart.ZoomableYAxes)
                    select new ZoomState(axis, new Api.MinMaxRange(axis.Min, axis.Max))).ToList();
        }

        private readonly Stack<List<ZoomState>> _stack = new Stack<List<ZoomState>>();
    }

    /// <summary>
    /// Pairs an axis with the range it had when the state was captured.
    /// </summary>
    internal class ZoomState
    {
        internal Axis Axis { get; }

        internal Range Range { get; }

        public ZoomState(Axis axis, Range range)
        {
            Axis = axis;
            Range = range;
        }
    }
}
