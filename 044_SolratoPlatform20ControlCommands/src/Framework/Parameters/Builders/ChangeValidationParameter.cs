/*
 * Wraps an existing parameter so that its key, reads and writes pass straight through to it, while
 * validation runs a separately supplied validator against the current value instead of the wrapped
 * parameter's own checks.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform16.Common.Validation;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

/// <summary>
/// Changes the validation logic of an <see cref="IParameter{TType}"/> while keeping its identity.
/// </summary>
/// <typeparam name="TType">Parameter value type.</typeparam>
internal sealed class ChangeValidationParameter<TType> : IParameter<TType>, IReadOnlyParameter<TType>, IValidator, IHasInnerValidator<TType>
{
    public ChangeValidationParameter(IParameter<TType> parameter, IValidator<TType> validator)
    {
        Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        Validator = validator ?? throw new ArgumentNullException(nameof(validator));
    }

    private IParameter<TType> Parameter { get; }

    private IValidator<TType> Validator { get; }

    public ParameterKey Key => Parameter.Key;

    /// <summary>
    /// Explicit implementation hands the replacement validator to code that asks for the inner
    /// validator through this interface.
    /// </summary>
    IValidator<TType> IHasInnerValidator<TType>.InternalValidator => Validator;

    public TType Get() => Parameter.Get();

    public void Set(TType newValue) => Parameter.Set(newValue);

    /// <summary>
    /// The value is read through Get at call time, so validation sees whatever the wrapped
    /// parameter holds now.
    /// </summary>
    public IEnumerable<ValidationError> Validate() => Validator.Validate(Get());
}
