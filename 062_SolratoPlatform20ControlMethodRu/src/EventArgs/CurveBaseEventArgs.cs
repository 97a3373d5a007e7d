/*
 * Base for curve events: ClientCurveData reads and writes through the given ClientDataSlot, so
 * events built on the same slot share one value.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public abstract class CurveBaseEventArgs : CycleBaseEventArgs
	{
		protected ClientDataSlot CurveClientDataSlot
		{
			get;
		}

		public object ClientCurveData
		{
			get
			{
				return CurveClientDataSlot.Data;
			}
			set
			{
				CurveClientDataSlot.Data = value;
			}
		}

		internal CurveBaseEventArgs(ClientDataSlot curveDataSlot)
		{
			CurveClientDataSlot = curveDataSlot;
		}
	}
}
