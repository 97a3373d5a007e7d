/*
 * The two-parameter cross validator evaluates a two-argument validator against the current values
 * of two read-only parameters.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators
{
    public sealed class CrossValidator<T1, T2> : IValidator
    {
        #region Methods 

        public IEnumerable<ValidationError> Validate()
        {
            // The check also stops when the validator is the same instance that
            // Validators.NoValidation returns. The == operator compares references here, so an
            // equivalent but distinct no-op validator is still called.
            if (Validator == Validators.NoValidation<T1, T2>()|| Parameter1.HasErrors() || Parameter2.HasErrors())
                return ValidationErrors.NoErrors;

            // Order matters here: FlowRateAndContactTimeValidator takes flow rate first, while
            // MixVolumeCrossValidator takes contact time first.
            return Validator.Validate(Parameter1.Get(), Parameter2.Get());
        }
        #endregion

        #region Constructors 

        public CrossValidator(IReadOnlyParameter<T1> parameter1, IReadOnlyParameter<T2> parameter2, IValidator<T1, T2> validator)
        {
            Parameter1 = parameter1 ?? throw new System.ArgumentNullException(nameof(parameter1));
            Parameter2 = parameter2 ?? throw new System.ArgumentNullException(nameof(parameter2));
            Validator = validator ?? throw new System.ArgumentNullException(nameof(validator));
        }

        #endregion

        #region Internal and Private Properties 

        private IReadOnlyParameter<T1> Parameter1 { get; }

        private IReadOnlyParameter<T2> Parameter2 { get; }

        private IValidator<T1, T2> Validator { get; }

        #endregion
    }
}
