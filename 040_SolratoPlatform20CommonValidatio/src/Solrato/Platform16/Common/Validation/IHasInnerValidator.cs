/*
 * Exposes a wrapped validator so that Validators.IsNoErrorsValidator can unwrap it recursively and
 * treat a wrapper around a no-errors validator as a no-errors validator too.
 */
using Solrato.Platform20.Common.Validation;
using VOne = Solrato.Platform20.Common.Validation.IValidator;

namespace Solrato.Platform16.Common.Validation
{
	public interface IHasInnerValidator
	{
		VOne InternalValidator { get; }
	}

	public interface IHasInnerValidator<T>
	{
		IValidator<T> InternalValidator { get; }
	}

	public interface IHasInnerValidator<T1, T2>
	{
		IValidator<T1, T2> InternalValidator { get; }
	}
	
	public interface IHasInnerValidator<T1, T2, T3>
	{
		IValidator<T1, T2, T3> InternalValidator { get; }
	}
}
