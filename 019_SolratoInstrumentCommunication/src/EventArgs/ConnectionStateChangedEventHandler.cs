/*
 * Handler signature for events reporting a connection state change.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
    public delegate void ConnectionStateChangedEventHandler(object sender, ConnectionStateChangedEventArgs e);
}
