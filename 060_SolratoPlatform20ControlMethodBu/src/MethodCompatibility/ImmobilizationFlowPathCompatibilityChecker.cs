/*
 * Reports serial flow cell addressing in an immobilization method that the instrument's
 * immobilization flow paths cannot serve; other method types get no errors. Each immobilization
 * step's flow cell selection is turned into an ordered list of flow cell numbers. That list is
 * compared with the normal flow path of the selections in each configured path.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel.Interfaces;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
	public class ImmobilizationFlowPathCompatibilityChecker : ICompatibilityChecker
	{
		private readonly IEnumerable<ImmobilizationFlowPath> _immobilizationFlowPaths;

		public ImmobilizationFlowPathCompatibilityChecker(IEnumerable<ImmobilizationFlowPath> immobilizationFlowPaths)
		{
			_immobilizationFlowPaths = immobilizationFlowPaths;
		}

		public IList<string> GetCompatibilityError(Method method)
		{
			var errors = new List<string>();

			if (method is ImmobilizationMethod immMethod)
			{
				// A step is kept when some configured path has no selection whose normal path
				// equals the step's cell list exactly, order included. BothInSeries gives [1, 2],
				// which fails against a path offering only [1] and [2]. With no paths configured,
				// no step is kept.
				var serialFlowCellAssaySteps = immMethod.AllStepsRecursively()
					.OfType<AssayStepImmobilization>()
					.Where(q => !_immobilizationFlowPaths.All(y => y.ImmobilizationFlowPathSelections
						.Any(z => z.NormalFlowPath.SequenceEqual(FlowCellsInOrder(q.FlowCellInUse)))))
					.ToList();

				if (serialFlowCellAssaySteps.Any())
				{
					// Only the first offending step's cells appear in the message, as in "Serial
					// addressing of flow cells 1,2".
					errors.Add("Serial addressing of flow cells " + string.Join(",", FlowCellsInOrder(serialFlowCellAssaySteps.First().FlowCellInUse)));
				}
			}

			return errors;
		}

		/// <summary>
		/// The flow cells a step's selection flows through, in order (as the commands' flow path map reads it).
		/// </summary>
		private static int[] FlowCellsInOrder(FlowPathSelection selection)
		{
			switch (selection)
			{
				case FlowPathSelection.FlowCell1: return new[] { 1 };
				case FlowPathSelection.FlowCell2: return new[] { 2 };
				case FlowPathSelection.BothInSeries:
				case FlowPathSelection.FlowCell2ActivateDeactivateInFlowCell1: return new[] { 1, 2 };
				// Selections not listed map to an empty array, which matches only an empty normal
				// path.
				default: return new int[0];
			}
		}
	}
}
