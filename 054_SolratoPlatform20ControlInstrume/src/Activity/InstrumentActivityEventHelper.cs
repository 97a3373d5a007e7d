using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Control.InstrumentManagement.Activity
{
    /// <summary>
    /// Helper class to allow raising an event or sending it to the most appropriate Dispatcher.
    /// </summary>
    internal class InstrumentActivityEventHelper
	{
		private readonly Dispatcher _dispatcher;
		private readonly object _sender;

		public InstrumentActivityEventHelper(Dispatcher dispatcher, object sender)
		{
			_dispatcher = dispatcher;
			_sender = sender;
		}

		public void RaiseOrDispatchEvent<T>(EventHandler<T> eventHandler, T e) where T : EventArgs
		{
			var handler = eventHandler;

			if (handler == null)
				return;

			// Runs the handler on the dispatcher's thread; Invoke blocks the caller until the
			// handler has finished.
			if (_dispatcher.CheckAccess())
			{
				handler(_sender, e);
			}
			else
			{
				// Send is the highest dispatcher priority, so the handler runs ahead of other
				// queued dispatcher work.
				_dispatcher.Invoke(handler, DispatcherPriority.Send, _sender, e);
			}
		}
	}
}
