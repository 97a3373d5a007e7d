/*
 * Keeps, for each parameter key, the set of cross validators that involve it, and a group map that
 * links every parameter sharing a validator. AddValidator fills both structures.
 * CrossValidateParameter runs every validator stored for a key and gives no errors for an unknown
 * key. SignalParameterChange raises RevalidationNeededForParameters with every key grouped with
 * the changed one. RemoveParameterFromContext drops the key from both structures, so later calls
 * treat it as unknown.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <inheritdoc/>
    public sealed class CrossValidationContext : ICrossValidationContext, ICrossValidationContextBuilder
    {
        /// <inheritdoc/>
        public IEnumerable<ValidationError> CrossValidateParameter(ParameterKey parameter) =>
            CrossValidators.TryGetValue(parameter, out var validators)
                ? validators.AggregateErrorsEfficiently(c => c.Validate())
                : ValidationErrors.NoErrors;
        
        /// <summary>
        /// A HashSet per key means a validator added twice for the same key is stored and run only
        /// once.
        /// </summary>
        Dictionary<ParameterKey, HashSet<IValidator>> CrossValidators { get; } = new();

        /// <inheritdoc/>
        public void SignalParameterChange(ParameterKey parameter)
        {
            // Groups are not merged across validators. After AddValidator([A, B], v) and
            // AddValidator([B, C], w), a change of A yields {A, B}, of B yields {A, B, C}, and of
            // C yields {B, C}. A key with no group yields just itself.
            var dependantParameters = Dependencies.GetAllGroupedWith(parameter);
            // With no subscribers the null-conditional call does nothing.
            RevalidationNeededForParameters?.Invoke(dependantParameters);
        }

        /// <inheritdoc/>
        public event Action<IEnumerable<ParameterKey>>? RevalidationNeededForParameters;

        GroupMap<ParameterKey> Dependencies { get; } = new();

        /// <inheritdoc/>
        public void AddValidator(IEnumerable<ParameterKey> parameters, IValidator validator)
        {
            // The parameters enumerable is walked here and again in the loop below, so it must
            // yield the same keys both times.
            Dependencies.AddGroup(parameters);
            
            foreach (var parameter in parameters)
            {
                if (!CrossValidators.TryGetValue(parameter, out var validators))
                {
                    validators = new HashSet<IValidator>();
                    CrossValidators.Add(parameter, validators);
                }
                
                validators.Add(validator);
            }
        }

        /// <inheritdoc/>
        public void RemoveParameterFromContext(ParameterKey parameter)
        {
            Dependencies.Remove(parameter);
            CrossValidators.Remove(parameter);
        }
    }
}
