/*
 * Event data for a started instrument callback: holds the client method data and the callback, and
 * snapshots the callback's IsCycleDataValid at construction, so later changes on the callback do
 * not show here.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
	public class CallbackStartedEventArgs : CycleBaseEventArgs
	{
		private readonly IInstrumentCallback _instrumentCallback;

		private readonly bool _isClientCycleDataValid;

		public IInstrumentCallback InstrumentCallback => _instrumentCallback;

		public bool IsClientCycleDataValid => _isClientCycleDataValid;

		internal CallbackStartedEventArgs(object theClientMethodData, IInstrumentCallback callback)
		{
			base.ClientMethodData = theClientMethodData;
			_instrumentCallback = callback;
			_isClientCycleDataValid = callback.IsCycleDataValid;
		}
	}
}
