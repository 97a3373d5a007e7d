using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

/// <summary>
/// Decorates a parameter with cross validation. Simple validation is implemented by the inner parameter, any cross validation is implemented by the context.
/// </summary>
/// <typeparam name="TType">Type of the parameter.</typeparam>
internal sealed class CrossValidatedParameter<TType> : IParameter<TType>, IReadOnlyParameter<TType>, IValidator
{
    public CrossValidatedParameter(IParameter<TType> parameter, ICrossValidationContext context)
    {
        Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        Context = context ?? throw new ArgumentNullException(nameof(context));
    }

    public ParameterKey Key => Parameter.Key;

    private IParameter<TType> Parameter { get; }

    private ICrossValidationContext Context { get; }

    public TType Get() => Parameter.Get();

    public void Set(TType newValue)
    {
        // The value is stored before the change is signalled, so cross validators reading through
        // the context see the new value.
        Parameter.Set(newValue);

        Context.SignalParameterChange(Key);
    }

    public IEnumerable<ValidationError> Validate()
    {
        // Cross validation runs only when the parameter's own validation passes, so errors from
        // both are never reported together.
        var current = Parameter.Validate();
        if (current.Any())
        {
            return current;
        }

        return Context.CrossValidateParameter(Key);
    }
}
