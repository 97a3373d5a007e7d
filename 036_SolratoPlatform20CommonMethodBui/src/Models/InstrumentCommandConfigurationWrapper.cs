/*
 * Groups the instrument command configuration, inject volume calculator and data collection rate
 * callback, and records the outcome of checking a custom variable's name.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    using Solrato.Platform20.Common.MethodBuilder.Configuration;
    using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
    using Solrato.Platform20.Common.Validation;

    public class InstrumentCommandConfigurationWrapper
    {
        public IInstrumentCommandConfiguration InstrumentCommandConfiguration { get; set; }
        public IInjectVolumeCalculator VolumeCalculator { get; set; }
        /// <summary>
        /// A public field rather than a property, unlike the two members above.
        /// </summary>
        public IDataCollectionRateCallback DataCollectionRateCallback;
    }

    public class CustomVariableValidationResult
    {
        public CustomVariableValidationResult(StringValidationResult nameValidationResult, bool nameIsNotUnique, bool nameMatchesPredefinedNames)
        {
            // Valid only when the name passes string validation, is unique and matches no
            // predefined name; for example a valid, unique name equal to a predefined one gives
            // false.
            IsValid = nameValidationResult.IsValid && !nameIsNotUnique && !nameMatchesPredefinedNames;
            NameValidationResult = nameValidationResult;
            NameIsNotUnique = nameIsNotUnique;
            NameMatchesPredefinedNames = nameMatchesPredefinedNames;
        }

        public bool IsValid { get; private set; }
        public StringValidationResult NameValidationResult { get; private set; }
        public bool NameIsNotUnique { get; private set; }
        public bool NameMatchesPredefinedNames { get; private set; }
    }
}
