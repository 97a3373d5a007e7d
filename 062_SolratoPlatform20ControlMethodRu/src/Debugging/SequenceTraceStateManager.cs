/*
 * Keeps one trace handler per method line number and turns sequence output lines into state
 * updates. A line is split, its first two parts are parsed as line and sub-line numbers, and its
 * third is mapped to a state for that line's handler. The updated item is returned, or null when
 * nothing changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.MethodRun.Debugging
{
	internal class SequenceTraceStateManager
	{
		private readonly Dictionary<int, SequenceTraceItemHandler> _traceItems = new Dictionary<int, SequenceTraceItemHandler>();

		private SequenceTraceItemHandler? _lastTraceItemHandler;

		public void Clear()
		{
			_traceItems.Clear();
		}

		public void AddLine(int lineNumber, MethodTraceItem traceItem)
		{
			_lastTraceItemHandler = new SequenceTraceItemHandler(traceItem);
			// Dictionary.Add throws on a line number that is already registered.
			_traceItems.Add(lineNumber, _lastTraceItemHandler);
		}

		public void AddHiddenLine()
		{
			// Hidden lines belong to the most recently added line; before any AddLine nothing
			// happens.
			_lastTraceItemHandler?.AddHiddenLine();
		}

		public static MethodTraceState TextToMethodTraceState(string text)
		{
			if (text.Equals("Start", StringComparison.OrdinalIgnoreCase))
			{
				return MethodTraceState.Running;
			}
			if (text.Equals("Go", StringComparison.OrdinalIgnoreCase))
			{
				return MethodTraceState.RunningInBackground;
			}
			if (text.StartsWith("Exit:", StringComparison.OrdinalIgnoreCase))
			{
				return MethodTraceState.Completed;
			}
			return MethodTraceState.NotStarted;
		}

		public MethodTraceItem? UpdateTraceState(string sequenceOutputLine)
		{
			var parts = sequenceOutputLine.Split(Common.CommaAndSpaceArray);
			if (parts.Length < 3)
			{
				return null;
			}
			if (!int.TryParse(parts[0], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var lineNumber))
			{
				return null;
			}
			if (!int.TryParse(parts[1], NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out var subLineNumber))
			{
				return null;
			}
			if (_traceItems.TryGetValue(lineNumber, out var traceItemHandler))
			{
				var newState = TextToMethodTraceState(parts[2]);
				if (newState == MethodTraceState.NotStarted)
				{
					return null;
				}
				return traceItemHandler.UpdateState(subLineNumber, newState);
			}
			return null;
		}
	}
}
