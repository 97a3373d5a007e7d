/*
 * Handler signature for events that carry binary output data.
 */
using System;

namespace Solrato.InstrumentCommunication.EventArgs
{
    public delegate void BinaryOutputEventHandler(object sender, BinaryOutputEventArgs e);
}
