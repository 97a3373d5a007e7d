/*
 * Checks the mix volume implied by a contact time and a flow rate against a configured range. The
 * volume is the injected volume, plus a fixed 10, plus an extra volume. The extra volume is the
 * result of evaluating the inject configuration's InjectExtraVolume, with FlowRate and ContactTime
 * set as variables beforehand.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.Common.Expressions;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Validation;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators
{
    public sealed class MixVolumeCrossValidator : IValidator<int, int>
    {
        #region Methods 

        [SuppressMessage("Microsoft.Naming", "CA1725:ParameterNamesShouldMatchBaseDeclaration", Justification = "Provides semantics")]
        public IEnumerable<ValidationError> Validate(int contactTime, int flowRate)
        {
            // A fresh evaluator on each call keeps the variable values of one validation out of
            // the next.
            var expression = new ExpressionEvaluator();
            expression.SetVariableValue("FlowRate", flowRate);
            expression.SetVariableValue("ContactTime", contactTime);
            // The result is rounded to three decimals. For example, contact time 90 at flow rate
            // 25 gives 2250 / 60 = 37.5.
            var injectVolume = System.Math.Round((contactTime * flowRate) / 60.0, 3);
            var injectExtraVolume = expression.EvaluateNumber(InjectConfiguration.InjectExtraVolume);
            // With that 37.5 and an extra volume that evaluates to 5, the total is 37.5 + 10 + 5 =
            // 52.5.
            var currentVolume = injectVolume + 10 + injectExtraVolume;
            string difference = null;
            if (currentVolume < Min)
                difference = "too low";
            if (currentVolume > Max)
                difference = "too high";

            if (difference is null)
                return ValidationErrors.NoErrors;
            return new ValidationError($@"The flow rate or contact time must be changed because the required mix volume is {difference}. Current volume: {currentVolume}, it must be in the range {Min} - {Max}").AsEnumerable();
        }

        #endregion

        #region Constructors 

        public MixVolumeCrossValidator(IInjectConfiguration injectConfiguration, ParameterRange mixVolumeRange)
        {
            InjectConfiguration = injectConfiguration ?? throw new System.ArgumentNullException(nameof(injectConfiguration));
            // The range's integer bounds are used here and stored as doubles for the comparisons.
            Min = mixVolumeRange.MinAsInt;
            Max = mixVolumeRange.MaxAsInt;
        }

        #endregion

        #region Internal and Private Properties 

        private IInjectConfiguration InjectConfiguration { get; }
        private double Min { get; }
        private double Max { get; }

        #endregion
    }
}
