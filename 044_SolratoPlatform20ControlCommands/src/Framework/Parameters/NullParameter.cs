using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A parameter that just returns the default value and can not be changed.
    /// </summary>
    public sealed class NullParameter<TType> : IParameter<TType>
    {
        /// <inheritdoc/>
        public ParameterKey Key { get; }

        /// <summary>
        /// Get always returns default and Set discards the value, so validation never reports
        /// anything.
        /// </summary>
        public NullParameter(ParameterKey<TType> key) => Key = key;

        /// <inheritdoc/>
        public TType Get() => default!;

        /// <inheritdoc/>
        public void Set(TType newValue)
        {
        }

        /// <inheritdoc/>
        public IEnumerable<ValidationError> Validate() => Enumerable.Empty<ValidationError>();
    }
}
