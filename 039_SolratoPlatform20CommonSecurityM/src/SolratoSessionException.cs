/*
 * Carries a message for the license and user failures gathered while starting a session.
 */
using System;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.Extensions;

namespace Solrato.Platform20.Common.SecurityManagement
{
    public sealed class SolratoSessionException : Exception
    {
        public SolratoSessionException(string message) : base(message)
        {
        }
    }
}
