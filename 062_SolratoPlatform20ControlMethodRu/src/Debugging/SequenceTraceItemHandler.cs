/*
 * Derives one trace item's state from the states of its sub-lines. Each update stores one sub-line
 * state, then sets the shared MethodTraceItem from all of them and returns that same item.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.Debugging
{
	public class SequenceTraceItemHandler
	{
		private readonly MethodTraceItem _traceItem;
		private List<MethodTraceState> _subLineStates = new List<MethodTraceState>();

		public SequenceTraceItemHandler(MethodTraceItem traceItem)
		{
			_traceItem = traceItem;
		}

		public void AddHiddenLine()
		{
			// The first hidden line also adds an entry at index 0 for the visible line itself.
			if (_subLineStates.Count == 0)
			{
				_subLineStates.Add(MethodTraceState.NotStarted);
			}
			_subLineStates.Add(MethodTraceState.NotStarted);
		}

		public MethodTraceItem? UpdateState(int subLineNumber, MethodTraceState newState)
		{
			// Sub-lines up to the given number are filled in as NotStarted; a negative number
			// throws from the list indexer.
			while (subLineNumber >= _subLineStates.Count)
			{
				_subLineStates.Add(MethodTraceState.NotStarted);
			}
			_subLineStates[subLineNumber] = newState;

			bool anyNotRun = false, anyRunning = false, anyComplete = false;
			foreach (var state in _subLineStates)
			{
				switch (state)
				{
					case MethodTraceState.NotStarted:
						anyNotRun = true;
						break;
					case MethodTraceState.Running:
						anyRunning = true;
						break;
					case MethodTraceState.RunningInBackground:
						_traceItem.State = MethodTraceState.RunningInBackground;
						return _traceItem;
					case MethodTraceState.Completed:
						anyComplete = true;
						break;
				}
			}

			// RunningInBackground anywhere has already returned. Any Running, or a mix such as
			// [Completed, NotStarted], reads as Running; only all Completed gives Completed.
			if (anyRunning || (anyNotRun & anyComplete))
			{
				_traceItem.State = MethodTraceState.Running;
				return _traceItem;
			}

			_traceItem.State = anyComplete ? MethodTraceState.Completed : MethodTraceState.NotStarted;
			return _traceItem;
		}
	}
}
