/*
 * Pairs two ClientDataSlot references, source and subtracted curve, and reads their Data on each
 * access, so values later stored in either slot show through.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public class ReferenceCurveData
	{
		private ClientDataSlot _sourceCurveClientDataSlot;

		private ClientDataSlot _subtractedCurveClientDataSlot;

		public object SourceCurveData => _sourceCurveClientDataSlot.Data;

		public object SubtractedCurveData => _subtractedCurveClientDataSlot.Data;

		public ReferenceCurveData(ClientDataSlot clientSourceCurveData, ClientDataSlot clientSubtractedCurveData)
		{
			_sourceCurveClientDataSlot = clientSourceCurveData;
			_subtractedCurveClientDataSlot = clientSubtractedCurveData;
		}
	}
}
