/*
 * Applies a four-argument validator to the current values of four read-only parameters. This lets
 * a rule that spans several parameters be evaluated as a single IValidator that takes no
 * arguments.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators
{
    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes", Justification = "having 4 parameters is kind of the point")]
    public sealed class CrossValidator<T1, T2, T3, T4> : IValidator
    {
        #region Methods 

        public IEnumerable<ValidationError> Validate()
        {
            // While any parameter reports errors of its own, the combined check is skipped and no
            // errors are returned. Evaluation stops at the first parameter that has errors.
            if (Parameter1.HasErrors() || Parameter2.HasErrors() || Parameter3.HasErrors() || Parameter4.HasErrors())
                return ValidationErrors.NoErrors;

            // Values are read through Get in parameter order and passed by position, so the
            // validator's argument order must match the constructor's parameter order.
            return Validator.Validate(Parameter1.Get(), Parameter2.Get(), Parameter3.Get(), Parameter4.Get());
        }

        #endregion

        #region Constructors 

        public CrossValidator(IReadOnlyParameter<T1> parameter1, IReadOnlyParameter<T2> parameter2, IReadOnlyParameter<T3> parameter3, IReadOnlyParameter<T4> parameter4, IValidator<T1, T2, T3, T4> validator)
        {
            // All five dependencies are required, and any null one throws at construction.
            Parameter1 = parameter1 ?? throw new System.ArgumentNullException(nameof(parameter1));
            Parameter2 = parameter2 ?? throw new System.ArgumentNullException(nameof(parameter2));
            Parameter3 = parameter3 ?? throw new System.ArgumentNullException(nameof(parameter3));
            Parameter4 = parameter4 ?? throw new System.ArgumentNullException(nameof(parameter4));
            Validator = validator ?? throw new System.ArgumentNullException(nameof(validator));
        }

        #endregion

        #region Internal and Private Properties 

        private IReadOnlyParameter<T1> Parameter1 { get; }

        private IReadOnlyParameter<T2> Parameter2 { get; }

        private IReadOnlyParameter<T3> Parameter3 { get; }

        private IReadOnlyParameter<T4> Parameter4 { get; }

        private IValidator<T1, T2, T3, T4> Validator { get; }

        #endregion
    }
}
