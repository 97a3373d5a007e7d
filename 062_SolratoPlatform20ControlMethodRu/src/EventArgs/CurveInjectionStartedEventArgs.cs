/*
 * Adds no members; construction, metadata transfer and trigger time all come from
 * CurveInjectionDataEventArgs.
 */
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CurveInjectionStartedEventArgs : CurveInjectionDataEventArgs
	{
		public CurveInjectionStartedEventArgs(ClientDataSlot clientCurveDataSlot, InjectionData theInjectionData) : base(clientCurveDataSlot, theInjectionData)
		{
		}
	}
}
