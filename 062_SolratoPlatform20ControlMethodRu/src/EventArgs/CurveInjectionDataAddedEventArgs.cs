/*
 * Adds no members; construction and all behaviour come from CurveInjectionDataEventArgs, which
 * applies predefined metadata to the injection data.
 */
using Solrato.Platform20.Control.MethodRun.Metadata;
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    public class CurveInjectionDataAddedEventArgs : CurveInjectionDataEventArgs
	{
		public CurveInjectionDataAddedEventArgs(ClientDataSlot clientCurveDataSlot, InjectionData theInjectionData) : base(clientCurveDataSlot, theInjectionData)
		{
		}
	}
}
