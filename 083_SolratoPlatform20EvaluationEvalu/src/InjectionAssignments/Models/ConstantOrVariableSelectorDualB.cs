/*
 * Decides whether a set of injections is variable for the DualB case. It first takes the base
 * selector's answer, then looks at the B-side values of each injection.
 */
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
	internal class ConstantOrVariableSelectorDualB : ConstantOrVariableSelector
	{
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
			Justification = "The type is immutable.")]
		public new static ConstantOrVariableSelectorDualB Default
		{
			get { return new ConstantOrVariableSelectorDualB(); }
		}

		private ConstantOrVariableSelectorDualB() { }

		/// <summary>
		/// Returns true as soon as either the inherited check or the B-side check finds variation,
		/// so the B-side check only runs when the base check says constant.
		/// </summary>
		public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
		{
			if (base.CheckIfVariable(injectionVariables))
			{
				return true;
			}

			// Cast throws if any element does not implement IVariablesDualB, so callers must pass
			// DualB variables only.
			if (CheckIfVariable(injectionVariables.Cast<IVariablesDualB>().ToArray()))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Checks the B-side fields in order: SolutionB, ConcentrationB, ContactTimeB, then
		/// MolecularWeightB. It stops at the first field that IsVariable reports as variable.
		/// SolutionB drops null or empty entries first, and the other fields drop only nulls.
		/// </summary>
		private static bool CheckIfVariable(IReadOnlyCollection<IVariablesDualB> injectionVariablesDualB)
		{
			if (injectionVariablesDualB.Select(i => i.SolutionB).SkipNullOrEmpty().IsVariable())
			{
				return true;
			}

			if (injectionVariablesDualB.Select(i => i.ConcentrationB).SkipNull().IsVariable())
			{
				return true;
			}

			if (injectionVariablesDualB.Select(i => i.ContactTimeB).SkipNull().IsVariable())
			{
				return true;
			}

			if (injectionVariablesDualB.Select(i => i.MolecularWeightB).SkipNull().IsVariable())
			{
				return true;
			}

			return false;
		}
	}
}
