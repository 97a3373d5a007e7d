using System;
using System.Text;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// An exception that is thrown when a parameter was not found.
    /// </summary>
    public sealed class MissingParameterException : Exception
    {
        /// <summary>
        /// Constructs a new exception.
        /// </summary>
        public MissingParameterException(ParameterKey missingKey) : base(CreateMessage(missingKey))
        {
        }

        /// <summary>
        /// Output holds two lines: the identifier alone and the full key text.
        /// </summary>
        static string CreateMessage(ParameterKey missingKey) =>
            new StringBuilder(300)
                .AppendLine($"Parameter '{missingKey.Identifier}' was not found")
                .AppendLine($"Full key: {missingKey}")
                .ToString();
    }
}
