using Solrato.Platform16.Common.Validation;
using System;
using System.Collections.Generic;
using System.Linq;
using VOne = Solrato.Platform20.Common.Validation.IValidator;

namespace Solrato.Platform20.Common.Validation
{

	public static class Validators
	{
		/// <summary>
		/// Reports whether the validator can never produce an error: it is the shared NoErrors
		/// constant, or it wraps one, however deeply nested. The check is by reference, so a
		/// separately built validator that returns no errors does not count.
		/// </summary>
		public static bool IsNoErrorsValidator(this IValidator validator)
		{
			if (validator == ConstantValidator.NoErrors)
				return true;
			else if (validator is IHasInnerValidator hasInner)
				return IsNoErrorsValidator(hasInner.InternalValidator);
			// Anything else is assumed to possibly report errors, so callers keep wrapping it.
			return false;
		}

		/// <summary>
		/// Same rule as the untyped overload, compared against the NoErrors constant for T.
		/// </summary>
		public static bool IsNoErrorsValidator<T>(this IValidator<T> validator)
		{
			if (validator == ConstantValidator<T>.NoErrors)
				return true;
			else if (validator is IHasInnerValidator<T> hasInner)
				return IsNoErrorsValidator(hasInner.InternalValidator);
			return false;
		}

		public static bool IsNoErrorsValidator<T1, T2>(this IValidator<T1, T2> validator)
		{
			if (validator == ConstantValidator<T1, T2>.NoErrors)
				return true;
			else if (validator is IHasInnerValidator<T1, T2> hasInner)
				return IsNoErrorsValidator(hasInner.InternalValidator);
			return false;
		}

		public static bool IsNoErrorsValidator<T1, T2, T3>(this IValidator<T1, T2, T3> validator)
		{
			if (validator == ConstantValidator<T1, T2, T3>.NoErrors)
				return true;
			else if (validator is IHasInnerValidator<T1, T2, T3> hasInner)
				return IsNoErrorsValidator(hasInner.InternalValidator);
			return false;
		}

		/// <summary>
		///		Add a boolean argument which defines whether an error occurs or not.
		/// </summary>
		/// <typeparam name="T1">The type of the first original argument.</typeparam>
		/// <typeparam name="T2">The type of the second original argument.</typeparam>
		public static IValidator<bool, T1, T2> AddConditionArgument<T1, T2>(this IValidator<T1, T2> validator)
		{
			// Skipping the wrapper keeps the NoErrors constant recognisable to later shortcut
			// checks further up the chain.
			if (validator.IsNoErrorsValidator())
				return ConstantValidator<bool, T1, T2>.NoErrors;
			else
				return new ConditionalReduceValidator<T1, T2>(validator);
		}

		/// <summary>
		///		Add an argument which, through the condition, defines whether an error occurs or not.
		/// </summary>
		/// <typeparam name="TReducee">The type of the value added.</typeparam>
		/// <typeparam name="T1">The type of the first original argument.</typeparam>
		/// <typeparam name="T2">The type of the second original argument.</typeparam>
		public static IValidator<TReducee, T1, T2> AddConditionArgument<TReducee, T1, T2>(this IValidator<T1, T2> validator, Func<TReducee, bool> condition)
		{
			// The condition is dropped here, since no value of it could make a NoErrors validator
			// report anything.
			if (validator.IsNoErrorsValidator())
				return ConstantValidator<TReducee, T1, T2>.NoErrors;
			else
				return new ConditionalReduceValidator<TReducee, T1, T2>(validator, condition);
		}

		/// <summary>
		///		A validator that fetches one of the key/validators from a dictionary depending upon a selection argument.
		/// </summary>
		/// <typeparam name="TSelect">The type that is used as the dictionary key - typically Enum.</typeparam>
		/// <typeparam name="T1">The type of the first original validator argument.</typeparam>
		/// <typeparam name="T2">The type of the second original validator argument.</typeparam>
		/// <param name="validators">Dictionary of available validators to be used.</param>
		public static IValidator<TSelect, T1, T2> Selector<TSelect, T1, T2>(Dictionary<TSelect, IValidator<T1, T2>> validators)
		{
			// Keys are matched by the dictionary's own equality comparer.
			return new SelectorValidator<TSelect, T1, T2>(validators);
		}

		/// <summary>
		///		A validator that fetches one of the key/validators from a dictionary depending upon a selection argument.
		/// </summary>
		/// <typeparam name="TSelect">The type that is used as the dictionary key - typically Enum.</typeparam>
		/// <typeparam name="T1">The type of the first original validator argument.</typeparam>
		/// <typeparam name="T2">The type of the second original validator argument.</typeparam>
		/// <typeparam name="T3">The type of the third original validator argument.</typeparam>
		/// <param name="validators">Dictionary of available validators to be used.</param>
		public static IValidator<TSelect, T1, T2, T3> Selector<TSelect, T1, T2, T3>(Dictionary<TSelect, IValidator<T1, T2, T3>> validators)
		{
			return new SelectorValidator<TSelect, T1, T2, T3>(validators);
		}

		/// <summary>
		/// Wraps the validator so a TFrom value is converted by transform before being checked.
		/// </summary>
		public static IValidator<TFrom> PreTransform<TFrom, TTo>(this IValidator<TTo> validator, Func<TFrom, TTo> transform)
		{
			// The transform is never called when the inner validator cannot report errors.
			if (validator.IsNoErrorsValidator())
				return ConstantValidator<TFrom>.NoErrors;
			return new TransformingValidator<TFrom, TTo>(transform, validator);
		}

		/// <summary>
		/// The preTransformValidation checks the raw TFrom value as well as the transformed one.
		/// </summary>
		public static IValidator<TFrom> PreTransform<TFrom, TTo>(this IValidator<TTo> validator, Func<TFrom, TTo> transform, IValidator<TFrom> preTransformValidation)
		{
			// Both parts must be NoErrors for the shortcut; if either can report errors, the
			// transform and both checks are kept.
			if (validator.IsNoErrorsValidator() && preTransformValidation.IsNoErrorsValidator())
				return ConstantValidator<TFrom>.NoErrors;
			return new ErrorCheckingTransformValidator<TFrom, TTo>(preTransformValidation, transform, validator);
		}

		public static VOne NoValidation()
		{
			return ConstantValidator.NoErrors;
		}

		public static IValidator<T> NoValidation<T>()
		{
			return ConstantValidator<T>.NoErrors;
		}

		public static IValidator<T1, T2> NoValidation<T1, T2>()
		{
			return ConstantValidator<T1, T2>.NoErrors;
		}

		public static IValidator<T> AsTypedValidator<T>(this IValidator validator)
		{
			if (validator.IsNoErrorsValidator())
				return ConstantValidator<T>.NoErrors;
			else
				return new TypedValidatorWrapper<T>(validator);
		}

		/// <summary>
		/// A NoErrors validator is returned unchanged, because it has no errors whose category
		/// could be changed.
		/// </summary>
		public static IValidator WithErrorCategory(this IValidator validator, string category)
		{
			if (validator.IsNoErrorsValidator())
				return validator;

			return new ChangeCategoryValidator(validator, category);
		}

		/// <summary>
		/// The condition is a parameterless delegate, so it depends on outside state rather than on
		/// the value being validated.
		/// </summary>
		public static IValidator<T> OnlyValidateWhen<T>(this IValidator<T> validator, Func<bool> condition)
		{
			if (validator.IsNoErrorsValidator())
				return validator;

			return new ConditionalValidator<T>(validator, condition);
		}

		public static IValidator OnlyValidateWhen(this IValidator validator, Func<bool> condition)
		{
			if (validator.IsNoErrorsValidator())
				return validator;

			return new ConditionalValidator(validator, condition);
		}

		public static IValidator<string> ErrorOnNullOrWhitespace(string message)
		{
			return new NullOrWhitespaceValidator(message);
		}

		public static IValidator<TValue> InRange<TValue>(TValue min, TValue max) 
			where TValue : IComparable<TValue>
		{
			return new RangeValidator<TValue>(min, max);
		}

		public static IValidator<TValue> Limit<TValue>(LimitCheck checkType, TValue limit)
			where TValue : IComparable<TValue>
		{
			return new LimitValidator<TValue>(checkType, limit);
		}

		public static IValidator<TValue> Aggregate<TValue>(params IValidator<TValue>[] validators)
		{
			return new AggregateValidator<TValue>(validators);
		}

		/// <summary>
		/// errorMessageIfNull is the error reported when the value is null; non-null values are
		/// passed to the inner validator.
		/// </summary>
		public static IValidator<TValue?> AsNullable<TValue>(this IValidator<TValue> validator, string errorMessageIfNull)
			where TValue : struct
		{
			return new NullableValidation<TValue>(validator, errorMessageIfNull);
		}

		public static IValidator<TValue?> AllowNull<TValue>(this IValidator<TValue> validator)
			where TValue : struct
		{
			// Passes NoErrorWhenNull so that a null value produces no error.
			return new NullableValidation<TValue>(validator, NullableValidation.NoErrorWhenNull);
		}

		public static IValidator<string> DoubleRangeParsing(double min, double max)
		{
			// Parsing uses double.TryParse with its default culture and number style.
			return new NumberParsingValidator<double>(double.TryParse, min, max);
		}

		public static IValidator<string> DoubleRangeParsingOptional(double min, double max)
		{
			// The Optional variants are built on OptionalNumberParsingValidator rather than
			// NumberParsingValidator.
			return new OptionalNumberParsingValidator<double>(double.TryParse, min, max);
		}

		public static IValidator<string> IntegerRangeParsing(int min, int max)
		{
			return new NumberParsingValidator<int>(int.TryParse, min, max);
		}

		public static IValidator<string> IntegerRangeParsingOptional(int min, int max)
		{
			return new OptionalNumberParsingValidator<int>(int.TryParse, min, max);
		}

		public static IValidator<TType> SelectorValidator<TType, TSelectorType>(
			Func<TType, TSelectorType> selector,
			IDictionary<TSelectorType, IValidator<TType>> validators,
			ValidatorMissingBehavior missingBehavior)
		{
			return new SelectorValidator<TType, TSelectorType>(selector, validators, missingBehavior);
		}

		public static IValidator<TType> SelectorValidatorWithTransform<TType, TSelectorType, TData>(
			Func<TType, TSelectorType> selector,
			Func<TType, TData> dataSelector,
			IDictionary<TSelectorType, IValidator<TData>> validators,
			ValidatorMissingBehavior missingBehavior = ValidatorMissingBehavior.ThrowException)
		{
			// Each inner validator is first adapted with PreTransform, so it receives
			// dataSelector(value) instead of the whole TType. Inner validators that are NoErrors
			// become the NoErrors constant for TType.
			return new SelectorValidator<TType, TSelectorType>(
						selector,
						validators.Select(s => new KeyValuePair<TSelectorType, IValidator<TType>>(s.Key, s.Value.PreTransform(dataSelector))).ToDictionary(s => s.Key, s => s.Value),
						missingBehavior);
		}
	}
}
