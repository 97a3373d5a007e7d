/*
 * Combines several parameters that share one key into a single parameter. Reads come from the
 * first one, while writes and validation go to all of them. The constructor copies the sequence
 * into a list once, rejects null, empty or mixed-key input, and fixes the first element as the
 * primary, so Key and Get never look past it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    internal sealed class AggregateParameter<TType> : IParameter<TType>
    {
        private List<IParameter<TType>> Parameters { get; }
        private IParameter<TType> PrimaryParameter { get; }

        public AggregateParameter(IEnumerable<IParameter<TType>> parameters)
        {
            // Copying into a list once means a lazy sequence is not enumerated again by the
            // checks, Set or Validate; a null sequence becomes null here and is rejected next.
            var realParams = parameters?.ToList();
            if (realParams == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            Parameters = realParams;

            if (Parameters.Count <= 0)
            {
                throw new ArgumentException("Need at least one parameter");
            }

            PrimaryParameter = Parameters[0];
            bool allParamKeysAreEqual = Parameters.All(p => p.Key == PrimaryParameter.Key);

            if (!allParamKeysAreEqual)
            {
                throw new ArgumentException("Parameter keys differ");
            }
        }

        #region IParameter<TType> Members

        public ParameterKey Key => PrimaryParameter.Key;

        public TType Get()
        {
            return PrimaryParameter.Get();
        }

        public void Set(TType newValue)
        {
            // Every wrapped parameter gets the same value, including the primary, so a later Get
            // returns what was set.
            foreach (var parameter in Parameters)
            {
                parameter.Set(newValue);
            }
        }

        public IEnumerable<ValidationError> Validate()
        {
            // The errors of all wrapped parameters come back as one lazy sequence, in list order.
            return Parameters.SelectMany(parameter => parameter.Validate());
        }
        #endregion
    }
}
