/*
 * Adds no members; it only forwards the curve slot and injection data to
 * CurveInjectionDataEventArgs.
 */
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CurveInjectionReadyEventArgs : CurveInjectionDataEventArgs
	{
		public CurveInjectionReadyEventArgs(ClientDataSlot clientCurveDataSlot, InjectionData theInjectionData) : base(clientCurveDataSlot, theInjectionData)
		{
		}
	}
}
