/*
 * Raises events asynchronously on the UI dispatcher with the relay itself as sender. A null
 * handler or null dispatcher makes RaiseEvent do nothing.
 */
using System;
using System.Windows.Threading;

namespace Solrato.Platform20.Control.InstrumentManagement.Internals
{
    class UiEventRelay : IUiEventRelay
    {
        readonly Dispatcher _uiDispatcher;
        public UiEventRelay(Dispatcher uiDispatcher)
        {
            _uiDispatcher = uiDispatcher;
        }
        public void RaiseEvent<T>(EventHandler<T> eventItem, T e) where T : EventArgs
        {
            if (eventItem != null)
            {
                _uiDispatcher?.BeginInvoke(eventItem, this, e);
            }
        }
    }
}
