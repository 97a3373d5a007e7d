/*
 * Checks every temperature step in the method, at any nesting depth, against the configured flow
 * cell temperature range. If any step falls outside it, one error giving the range is reported.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class FlowCellTemperatureCompatibilityChecker : ICompatibilityChecker
	{
		private readonly ParameterRange _temperatureParameterRange;

		public FlowCellTemperatureCompatibilityChecker(ParameterRange temperatureParameterRange)
		{
			_temperatureParameterRange = temperatureParameterRange;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			var errors = new List<string>();

			if (method.AllStepsRecursively()
			    .OfType<AssayStepTemperatures>()
				.Any(y =>
				{
					// Bounds are inclusive, and a null temperature counts as outside; with range
					// 4-45, a step at 45 passes while 46 or null fails.
					if (y.FlowCellTemperature != null
						&& y.FlowCellTemperature >= _temperatureParameterRange.CurrentMinConfigurationValue
						&& y.FlowCellTemperature <= _temperatureParameterRange.CurrentMaxConfigurationValue)
					{
						return false;
					}

					return true;
				}))
			{
				// The message shows the allowed range, not the offending value.
				errors.Add(($"Flow cell temperature outside the range {_temperatureParameterRange.CurrentMinConfigurationValue}"
							 + $"-{_temperatureParameterRange.CurrentMaxConfigurationValue} °C"));
			}

			return errors;
		}
	}

}
