/*
 * Limits the number of trays a method needs to the instrument's maximum. A non-zero tray count in
 * the positioning settings is used as is. When it is zero, the count is derived from the highest
 * tray index that any channel's hotel position refers to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
    public class NumberOfTraysCompatibilityChecker : ICompatibilityChecker
	{
		private readonly int _maxTraysAllowedInMethod;

		public NumberOfTraysCompatibilityChecker(int maxTraysAllowedInMethod)
		{
			_maxTraysAllowedInMethod = maxTraysAllowedInMethod;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			var requestedNumberOfTrays = method.PositioningSettings.DefinedNumberOfTrays;
			// Example: tray indices 0 and 2 in use give 3 trays; with no hotel positions the index
			// is -1, giving 0 trays.
			int numberOfTraysNeeded = requestedNumberOfTrays == 0
				? GetMaximumTrayIndex(method) + 1
				: requestedNumberOfTrays;

			return numberOfTraysNeeded <= _maxTraysAllowedInMethod
				? Array.Empty<string>()
				: new[] { string.Format(CultureInfo.CurrentCulture, "More than {0} {1}", _maxTraysAllowedInMethod, _maxTraysAllowedInMethod > 1 ? "trays" : "tray") };
		}

		private static int GetMaximumTrayIndex(Method method)
		{
			return method.AllStepsRecursively()
				.SelectMany(s => s.TotalCycleRunCollection)
				.SelectMany(c => c.CycleDataRow.TotalCommandCycleDataList())
				.SelectMany(d => d.PositionRows)
				.SelectMany(r => r.Channels)
				.Select(c => c?.SolutionPosition?.HotelPosition)
				.Where(c => c != null)
				.Select(q => q?.TrayIndex ?? -1)
				.DefaultIfEmpty(-1)
				.Max();
		}
	}
}
