/*
 * Carries a count of executed lines to handlers of a progress event.
 */
using System;

namespace Solrato.Platform20.Text.RTFReportGenerator
{
	public class RunProgressEventArgs : EventArgs
	{
		private int _executedLineCount;

		public int ExecutedLineCount => _executedLineCount;

		public RunProgressEventArgs(int numberOfExecutedLines)
		{
			_executedLineCount = numberOfExecutedLines;
		}
	}
}
