using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Calculators
{
	/// <summary>
	/// Shifts the values of the passed <see cref="IParameterValueProvider"/>s and resets their values
	/// after it is disposed. Takes a <paramref name="factor"/> which indicates the percentaged shift;
	/// thus 10.0 shifts +1000% and -1 shifts -100%.
	/// </summary>
	internal sealed class ValueShifter : IDisposable
	{
		/// <summary>
		/// Values are captured before any shift, so Dispose restores them even when no shift was
		/// applied.
		/// </summary>
		private readonly List<double> _originalValues;

		private readonly IReadOnlyList<IParameterValueProvider> _parameters;

		public ValueShifter(IReadOnlyList<IParameterValueProvider> parameters, double factor)
		{
			_parameters = parameters;
			_originalValues = parameters.Select(p => p.Value).ToList();

			// Don't shift if unnecessary
			if (Math.Abs(factor) < double.Epsilon)
			{
				return;
			}

			foreach (var parameter in _parameters)
			{
				// Example: a factor of -0.2 turns 5.0 into 4.0.
				parameter.Value *= 1 + factor;
			}
		}

		public void Dispose()
		{
			// Restores by index, which relies on the list having the same order and count as when
			// it was captured.
			for (var iForward = 0; iForward < _parameters.Count; iForward++)
			{
				_parameters[iForward].Value = _originalValues[iForward];
			}
		}
	}
}
