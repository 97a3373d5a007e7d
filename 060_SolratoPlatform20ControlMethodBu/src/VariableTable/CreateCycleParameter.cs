/*
 * A parameter that always reports the default value it was built with and returns no validation
 * errors.
 */
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Common.Validation;

using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodBuilderModel.VariableTable
{
    public sealed class CreateCycleParameter<T> : IParameter<T>, IReadOnlyParameter<T>, IValidator
    {
        /// <summary>
        /// The assay step model and the cycle adder must be non-null or ArgumentNullException is
        /// thrown. The key and default value are stored as given.
        /// </summary>
        public CreateCycleParameter(IAssayStepModel assayStepModel, ICycleAdderCallback cycleAdder, ParameterKey key, T defaultValue)
        {
            AssayStepModel = assayStepModel ?? throw new ArgumentNullException(nameof(assayStepModel));
            CycleAdder = cycleAdder ?? throw new ArgumentNullException(nameof(cycleAdder));

            Key = key;
            DefaultValue = defaultValue;
        }

        private IAssayStepModel AssayStepModel { get; }

        private ICycleAdderCallback CycleAdder { get; }

        public ParameterKey Key { get; }

        public T DefaultValue { get; }

        public T Get() => DefaultValue;

        public void Set(T newValue)
        {
        }

        public IEnumerable<ValidationError> Validate() => ValidationErrors.NoErrors;
    }
}
