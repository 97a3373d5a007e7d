/*
 * Event data that carries one read-only message string.
 */
using System;

namespace Solrato.InstrumentTerminal
{
    class MessageEventArgs : EventArgs
    {
        public readonly string Message;

        public MessageEventArgs(string message)
        {
            this.Message = message;
        }
    }
}
