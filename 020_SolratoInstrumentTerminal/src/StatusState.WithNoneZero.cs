/*
 * Combinable status bits; None is zero, so it means neither activity.
 */
using System;

namespace Solrato.InstrumentTerminal
{
	[Flags]
	public enum StatusState
	{
		None,
		Downloading = 0x1,
		QueueRunning = 0x2,
	}
}
