/*
 * Handler signature for events that carry a status message.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
    public delegate void StatusMessageEventHandler(object sender, StatusMessageEventArgs e);
}
