using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.MethodBuilder.Configuration;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

/// <summary>
/// Contains extension methods for the different builders.
/// </summary>
public static class BuilderExtensions
{
    /// <summary>
    /// Registers an injection position parameter. The position is defined using the provided <paramref name="condition"/>.
    /// </summary>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="condition">The position condition.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<InjectPosition, InjectPosition> PositionWhen(this IInjectParameterBuilder builder, ParameterId id, Func<ChannelParameterData, bool> condition) => PerChannel<InjectPosition, InjectPosition>(builder, id, VariableSources.Position(condition), InjectPositionValidator.Instance, ParameterTransform.Identity<InjectPosition>());

    /// <summary>
    /// Registers a solution with control parameter.
    /// </summary>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<SolutionAndControl, SolutionAndControl> SolutionWithControl(this IInjectParameterBuilder builder, ParameterId id) => PerChannel<SolutionAndControl, SolutionAndControl>(builder, id, VariableSources.SolutionWithControl, MbValidators.SolutionAndControlValidation, ParameterTransform.Identity<SolutionAndControl>());

    /// <summary>
    /// Registers a simple parameter for each channel.
    /// </summary>
    /// <typeparam name="TRawType">The raw value type.</typeparam>
    /// <typeparam name="TType">The fully parsed type.</typeparam>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <param name="validator">Validator for the parsed type.</param>
    /// <param name="transform">Parameter transformation.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<TRawType, TType> PerChannel<TRawType, TType>(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<ChannelParameterData, TType> source, IValidator<TType> validator, ParameterTransformWithValidation<TRawType, TType> transform)
    {
        // The converter is a shared singleton typed on channel data, so the raw value is read
        // through the channel row before the supplied transform runs.
        var variableParameterConverter = TransformParameterConverter<ChannelParameterData, TRawType>.Instance;

        // Both the validator and the transform are wrapped so they run against the value the
        // source reads from channel data; a validator written for the parsed type therefore never
        // sees the raw row object.
        return builder.PerChannel<TRawType, TType>(id, source, Validators.PreTransform<ChannelParameterData, TType>(validator, source.Get), ParameterTransform.PreTransform<TransformParameters<ChannelParameterData, TRawType>, TRawType, TType>(transform, variableParameterConverter));
    }

    /// <summary>
    /// Registers an optional numeric value that is of type <see cref="double" />.
    /// </summary>
    /// <remarks>
    /// The CommandParser ensures no conversion to the culture is needed. The values were converted explicitly in order to allow localized exceptions.
    /// </remarks>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <param name="range">Validating range.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<string, double?> PerChannel(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<ChannelParameterData, double?> source, ParameterRange range) => PerChannel<string, double?>(builder, id, source, Validators.AllowNull<double>(MbValidators.InRangeDouble(range)), ParameterTransform.WithValidation<string, double?>(StringOptionalDoubleConverter.CurrentCulture, MbValidators.OptionalDoubleRangeParsing(range)));

    /// <summary>
    /// Registers a simple parameter for each cycle.
    /// </summary>
    /// <typeparam name="TType">The fully parsed type.</typeparam>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<TType, TType> PerCycle<TType>(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, TType> source) => PerCycle<TType, TType>(builder, id, source, Validators.NoValidation<TType>(), ParameterTransform.Identity<TType>());

    /// <summary>
    /// Registers an unbounded numeric integer parameter for each cycle.
    /// </summary>
    /// <remarks>
    /// The CommandParser ensures no conversion to the culture is needed. The values were converted explicitly in order to allow localized exceptions.
    /// </remarks>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<string, int> PerCycle(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, int> source) => PerCycle<string, int>(builder, id, source, Validators.NoValidation<int>(), ParameterTransform.WithValidation<string, int>(StringIntegerConverter.CurrentCulture, Validators.NoValidation<string>()));

    /// <summary>
    /// Registers a simple parameter for each cycle.
    /// </summary>
    /// <typeparam name="TRawType">The raw value type.</typeparam>
    /// <typeparam name="TType">The fully parsed type.</typeparam>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <param name="validator">Validator for the parsed type.</param>
    /// <param name="transform">Parameter transformation.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<TRawType, TType> PerCycle<TRawType, TType>(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, TType> source, IValidator<TType> validator, ParameterTransformWithValidation<TRawType, TType> transform)
    {
        // The same wrapping as the per-channel overload, but keyed on cycle-level inject data
        // instead of channel data.
        var variableParameterConverter = TransformParameterConverter<InjectParameterData, TRawType>.Instance;

        // Range checks happen twice for the bounded overloads: once while parsing the raw string
        // and once on the parsed value returned by the source.
        return builder.PerCycle<TRawType, TType>(id, source, Validators.PreTransform<InjectParameterData, TType>(validator, source.Get), ParameterTransform.PreTransform<TransformParameters<InjectParameterData, TRawType>, TRawType, TType>(transform, variableParameterConverter));
    }

    /// <summary>
    /// Registers a numeric integer parameter for each cycle that is bounded by the given range.
    /// </summary>
    /// <remarks>
    /// The CommandParser ensures no conversion to the culture is needed. The values were converted explicitly in order to allow localized exceptions.
    /// </remarks>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <param name="range">Validating range.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<string, int> PerCycle(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, int> source, ParameterRange range) => PerCycle<string, int>(builder, id, source, MbValidators.InRangeInteger(range), ParameterTransform.WithValidation<string, int>(StringIntegerConverter.CurrentCulture, MbValidators.IntegerRangeParsing(range)));

    /// <summary>
    /// Registers a numeric parameter that is of type <see cref="double" /> and bounded by the given range.
    /// </summary>
    /// <remarks>
    /// The CommandParser ensures no conversion to the culture is needed. The values were converted explicitly in order to allow localized exceptions.
    /// </remarks>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <param name="range">Valid range.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<string, double> PerCycle(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, double> source, ParameterRange range) => PerCycle<string, double>(builder, id, source, MbValidators.InRangeDouble(range), ParameterTransform.WithValidation<string, double>(StringDoubleConverter.CurrentCulture, MbValidators.DoubleRangeParsing(range)));

    /// <summary>
    /// Registers an unbounded numeric parameter that is of type <see cref="double" />.
    /// </summary>
    /// <remarks>
    /// The CommandParser ensures no conversion to the culture is needed. The values were converted explicitly in order to allow localized exceptions.
    /// </remarks>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<string, double> PerCycle(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, double> source) => PerCycle<string, double>(builder, id, source, Validators.NoValidation<double>(), ParameterTransform.WithValidation<string, double>(StringDoubleConverter.CurrentCulture, Validators.NoValidation<string>()));

    /// <summary>
    /// Registers an optional numeric value that is of type <see cref="double" />.
    /// </summary>
    /// <remarks>
    /// The CommandParser ensures no conversion to the culture is needed. The values were converted explicitly in order to allow localized exceptions.
    /// </remarks>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="id">The unique parameter identifier.</param>
    /// <param name="source">Source parameter.</param>
    /// <param name="range">Validating range.</param>
    /// <returns>A parameter token to access the resulting value.</returns>
    public static IParameterToken<string, double?> PerCycle(this IInjectParameterBuilder builder, ParameterId id, VariableParameterSource<InjectParameterData, double?> source, ParameterRange range) => PerCycle<string, double?>(builder, id, source, Validators.AllowNull<double>(MbValidators.InRangeDouble(range)), ParameterTransform.WithValidation<string, double?>(StringOptionalDoubleConverter.CurrentCulture, MbValidators.OptionalDoubleRangeParsing(range)));

    /// <summary>
    /// Creates a cross validation link between two parameters.
    /// </summary>
    /// <typeparam name="T1">The first parameter type.</typeparam>
    /// <typeparam name="T2">The second parameter type.</typeparam>
    /// <param name="builder">Builder to extend.</param>
    /// <param name="a">First parameter to link.</param>
    /// <param name="b">Second parameter to link.</param>
    public static void Link<T1, T2>(this ICommandParameterBuilder builder, IParameterToken<T1> a, IParameterToken<T2> b) => builder.CrossValidate(a, b, Validators.NoValidation<T1, T2>());
}
