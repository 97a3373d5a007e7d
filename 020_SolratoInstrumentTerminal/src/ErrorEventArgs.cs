/*
 * Error payload that holds either an exception, whose ToString text becomes Message, or a plain
 * message with a null Exception.
 */
using System;

namespace Solrato.InstrumentTerminal
{
    class ErrorEventArgs : EventArgs
    {
        public readonly Exception Exception;
        public readonly string Message;

        public ErrorEventArgs(Exception ex)
        {
            this.Exception = ex;
            this.Message = ex.ToString();
        }

        public ErrorEventArgs(string errorMessage)
        {
            this.Exception = null;
            this.Message = errorMessage;
        }
    }
}
