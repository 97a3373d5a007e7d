/*
 * Flags a method whose flow cell list matches no instrument flow path exactly; immobilization
 * methods always get no errors here.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class MethodFlowPathCompatibilityChecker : ICompatibilityChecker
	{
		private readonly IEnumerable<InstrumentFlowPath> _flowPaths;

		public MethodFlowPathCompatibilityChecker(IEnumerable<InstrumentFlowPath> flowPaths)
		{
			_flowPaths = flowPaths;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			var errors = new List<string>();

			if (method is ImmobilizationMethod)
			{
				return errors;
			}

			// SequenceEqual compares order, so [2, 1] does not match a path of [1, 2]; with no
			// flow paths configured, every such method is flagged.
			if (_flowPaths.All(q => !q.FlowCells.SequenceEqual(method.UseFlowCells)))
			{
				errors.Add("Serial addressing of flow cells " + string.Join(",", method.UseFlowCells));
			}

			return errors;
		}
	}
}
