/*
 * Exception that carries only a message, passed straight to the base Exception.
 */
using System;

namespace Solrato.Platform20.Common.ExceptionManagement
{
    public class BindingError : Exception
    {
        public BindingError(string message) : base(message)
        {
        }
    }
}
