/*
 * A parameter whose value lives in a model reached through a data provider. Each Get, Set and
 * Validate call asks DataProvider for the current ChannelParameterData and passes it to the source
 * or the validator. Nothing is cached between calls, so every call sees whatever data the provider
 * returns at that moment.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A single parameter that is connected to a model through the given <see cref="IParameterSource{TData,TType}"/>.
    /// </summary>
    public sealed class ModelParameter<TType> : IParameter<TType>
    {
        /// <summary>
        /// Reads and writes the typed value inside the channel data.
        /// </summary>
        IParameterSource<ChannelParameterData, TType> Source { get; }

        /// <summary>
        /// Validates the whole channel data, not just the TType value.
        /// </summary>
        IValidator<ChannelParameterData> Validator { get; }

        ParameterDataProvider DataProvider { get; }

        /// <summary>
        /// Computed once at construction. When true, Validate returns the shared no-errors result
        /// without fetching any data.
        /// </summary>
        bool IsNoValidationValidator { get; }

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        public ModelParameter(
            IParameterSource<ChannelParameterData, TType> source,
            IValidator<ChannelParameterData> validator,
            ParameterDataProvider dataProvider,
            ParameterKey<TType> key)
        {
            // All three collaborators are required, so a missing one fails at construction rather
            // than on first use.
            Source = source ?? throw new ArgumentNullException(nameof(source));
            Validator = validator ?? throw new ArgumentNullException(nameof(validator));
            DataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
            Key = key;

            IsNoValidationValidator = Validators.IsNoErrorsValidator(validator);
        }

        /// <inheritdoc/>
        public ParameterKey Key { get; }

        /// <inheritdoc/>
        public TType Get() => Source.Get(DataProvider.GetData());

        /// <inheritdoc/>
        public void Set(TType newValue) => Source.Set(DataProvider.GetData(), newValue);

        /// <inheritdoc/>
        public IEnumerable<ValidationError> Validate() =>
            IsNoValidationValidator ? ValidationErrors.NoErrors : Validator.Validate(DataProvider.GetData());
    }
}
