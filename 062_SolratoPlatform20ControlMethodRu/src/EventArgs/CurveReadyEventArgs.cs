/*
 * Curve event data carrying the curve slot, an internal trace id and the MethodRunWarnings, each
 * set once at construction.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public class CurveReadyEventArgs : CurveBaseEventArgs
	{
		internal string TraceId
		{
			get;
			private set;
		}

		public MethodRunWarnings Warnings
		{
			get;
			private set;
		}

		public CurveReadyEventArgs(ClientDataSlot clientCurveDataSlot, string curveTraceId, MethodRunWarnings warnings) : base(clientCurveDataSlot)
		{
			TraceId = curveTraceId;
			Warnings = warnings;
		}
	}
}
