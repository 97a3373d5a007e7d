/*
 * Interface pairing a current Timestamp with registering Action callbacks and backtracking to a
 * given Timestamp.
 */
using System;

namespace Solrato.Platform20.Control.Instruments.Series1.Positioning
{
	public interface IBacktracker
	{
        Timestamp CurrentTime { get; }

		Timestamp Register(Action backtracking);
		void BacktrackTo(Timestamp time);
	}
}
