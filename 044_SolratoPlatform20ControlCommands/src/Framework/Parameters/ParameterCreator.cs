/*
 * Assembles, for one parameter key, the parameter views that the tokens and the registrator
 * consume. From the source, validator and transform it builds an internal model parameter of
 * TType. It then builds a raw-typed conversion whose validation runs only while the parameter is
 * variable, and wraps that in a cross-validated CompleteParameter using the shared context.
 * CrossValidationParameter is the internal parameter with its validation replaced by a validator
 * chosen by level. The nested template derives the variable flag from the channel's used state and
 * the source's VariableWhen.
 */
using System;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    internal sealed class ParameterCreator<TRawType, TType>
    {
        #region Construction

        public ParameterCreator(ParameterKey<TType> key, ParameterDataProvider dataProvider, VariableParameterSource<ChannelParameterData, TType> source, IValidator<ChannelParameterData> validator,
            ParameterTransformWithValidation<TransformParameters<ChannelParameterData, TRawType>, TType> transform, ICrossValidationContext context)
        {
            // The flag reads from the same data provider under the key retyped to bool, with no
            // validation of its own.
            var isVariable = new ModelParameter<bool>(new ParameterIsVariableTemplate(source.VariableWhen), Validators.NoValidation<ChannelParameterData>(), dataProvider, key.AsType<bool>());

            // Bound as a delegate, so every validation re-reads the flag from the current data
            // instead of a value captured here.
            Func<bool> condition = isVariable.Get;
            var conversion = new ExtractionConverter<TRawType>(dataProvider);

            this.InternalParameter = new ModelParameter<TType>(source, validator, dataProvider, key);
            // While the parameter is not variable, the conversion's validation is skipped.
            var conversionDependingOnIsVariable = new ParameterTransform<TType, TRawType>(this.InternalParameter, transform.PreTransform(conversion)).OnlyValidateWhen(condition);
            // Command-level keys are built with cycle -1, which is how they are recognised here.
            var isCommandLevelParameter = conversionDependingOnIsVariable.Key.Cycle == -1;

            IValidator priorValidator;
            // When both validators report no errors, the conversion's validation is replaced by no
            // validation at all.
            if (Validators.IsNoErrorsValidator(validator) && Validators.IsNoErrorsValidator(transform.Validator))
            {
                priorValidator = Validators.NoValidation();
            }
            else
            {
                priorValidator = conversionDependingOnIsVariable;
            }

            IValidator crossValidator;

            if (isCommandLevelParameter) 
            {
                // For a command-level parameter, the constant error is added whenever the
                // parameter is not variable, so a non-variable command-level value always fails
                // cross validation with that message.
                crossValidator = new AggregateValidator(new IValidator[] { conversionDependingOnIsVariable, new ConditionalValidator(new ConstantValidator(ValidationErrors.ErrorsFromMessages("Don't cross validate: Is variable!")), () => !condition()) });
            }
            else
            {
                crossValidator = priorValidator;
            }

            this.CrossValidationParameter = this.InternalParameter.WithNewValidation(crossValidator);
            this.CompleteParameter = new CrossValidatedParameter<TRawType>(conversionDependingOnIsVariable, context);
        }

        #endregion

        #region Properties

        public IParameter<TType> InternalParameter { get; }
        public IReadOnlyParameter<TType> CrossValidationParameter { get; }
        public IParameter<TRawType> CompleteParameter { get; }

        #endregion

        private sealed class ParameterIsVariableTemplate : IParameterSource<ChannelParameterData, bool>
        {
            #region Construction

            public ParameterIsVariableTemplate(Func<ChannelParameterData, bool> variableWhen)
            {
                this.VariableWhen = variableWhen ?? throw new ArgumentNullException(nameof(variableWhen));
            }

            #endregion

            #region Properties

            private Func<ChannelParameterData, bool> VariableWhen { get; }

            #endregion

            #region Methods

            public bool Get(ChannelParameterData source)
            {
                // A null channel counts as used. An unused channel gives false, and VariableWhen
                // is then never called.
                return (source.Channel?.IsChannelUsed ?? true) && VariableWhen(source);
            }

            public void Set(ChannelParameterData source, bool value)
            {
                // The flag is derived from the data, so it cannot be written back.
                throw new NotSupportedException("Whether a parameter is variable cannot be set.");
            }

            #endregion
        }
    }
}
