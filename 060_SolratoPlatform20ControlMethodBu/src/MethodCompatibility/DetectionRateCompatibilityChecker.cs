/*
 * Flags a method whose data collection rate is not one of the instrument's allowed rates, naming
 * the rate in the error.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class DetectionRateCompatibilityChecker : ICompatibilityChecker
	{
		private readonly IEnumerable<int> _allowedDetectionRates;

		public DetectionRateCompatibilityChecker(IEnumerable<int> allowedDetectionRates)
		{
			_allowedDetectionRates = allowedDetectionRates;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			// An empty allowed set makes All true, so every rate is rejected; allowed {1, 10} with
			// rate 5 gives "5 Hz data collection rate".
			if (_allowedDetectionRates.All(x => x != method.DataCollectionRate))
			{
				return new List<string> { $"{method.DataCollectionRate } Hz data collection rate" };
			}

			return new List<string>();
		}
	}
}
