/*
 * Reports one error when any assay temperature step anywhere in the method has a sample
 * compartment temperature that is missing or outside the configured minimum and maximum.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
    /// <summary>
    /// Checks if there are any selected temperature outside configuration min and max in <paramref name="temperatureParameterRange"/>
    /// </summary>
    public class SampleCompartmentTemperatureCompatibilityChecker : ICompatibilityChecker
    {
        /// <summary>
        /// Only the current configuration minimum and maximum of this range are read.
        /// </summary>
        private readonly ParameterRange _temperatureParameterRange;

        public SampleCompartmentTemperatureCompatibilityChecker(ParameterRange temperatureParameterRange)
        {
            _temperatureParameterRange = temperatureParameterRange;
        }

        public IList<string> GetCompatibilityError(Method method)
        {
            var errors = new List<string>();
            // Bounds are inclusive, and a step with no temperature set fails. Several failing
            // steps still give a single message, and an empty list means the method is compatible.
            if (method.AllStepsRecursively().OfType<AssayStepTemperatures>()
                .Any(y => !y.SampleCompartmentTemperature.HasValue
                          || y.SampleCompartmentTemperature < _temperatureParameterRange.CurrentMinConfigurationValue
                          || y.SampleCompartmentTemperature > _temperatureParameterRange.CurrentMaxConfigurationValue))
            {
                // The message shows the allowed range, not the values that failed.
                errors.Add($"Sample compartment temperature outside the range {_temperatureParameterRange.CurrentMinConfigurationValue}-{_temperatureParameterRange.CurrentMaxConfigurationValue} °C");
            }

            return errors;
        }
    }
}
