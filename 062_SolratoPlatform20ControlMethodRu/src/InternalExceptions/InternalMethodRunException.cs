/*
 * Base exception for internal method-run errors. It carries only a message.
 */
using System;

namespace Solrato.Platform20.Control.MethodRun.InternalExceptions
{
    public class InternalMethodRunException : Exception
    {
        public InternalMethodRunException(string message) : base(message)
        {
        }
    }
}
