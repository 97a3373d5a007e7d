/*
 * Decides whether a set of injection variables counts as variable, with one selector class per
 * variables interface. Each override first asks the base rule, which returns false. It then casts
 * the collection to its own interface, takes one solution property per entry, drops null or empty
 * values and lets IsVariable decide.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
	internal abstract class ConstantOrVariableSelector : IConstantOrVariableSelector
	{
		/// <summary>
		/// The base rule never reports variability, so the base call each override makes first has
		/// no effect on the result.
		/// </summary>
		public virtual bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
		{
			return false;
		}
	}

	internal class ConstantOrVariableSelectorAba : ConstantOrVariableSelector
	{
		/// <summary>
		/// Because Default is expression-bodied, each read builds a new instance, and the private
		/// constructor makes Default the only way to get one.
		/// </summary>
		public static ConstantOrVariableSelectorAba Default => new ConstantOrVariableSelectorAba();

		private ConstantOrVariableSelectorAba()
		{
		}

		public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
		{
			if (base.CheckIfVariable(injectionVariables))
			{
				return true;
			}

			// Cast requires every element to implement IVariablesAba, or InvalidCastException is
			// thrown once ToArray enumerates. Passing the narrower array selects the private
			// static overload, so this call does not recurse.
			if (CheckIfVariable(injectionVariables.Cast<IVariablesAba>().ToArray()))
			{
				return true;
			}

			return false;
		}

		private static bool CheckIfVariable(IReadOnlyCollection<IVariablesAba> injectionVariablesAba)
		{
			// Only the Solution values take part; null or empty entries are removed before
			// IsVariable decides.
			if (injectionVariablesAba.Select(i => i.Solution).SkipNullOrEmpty().IsVariable())
			{
				return true;
			}

			return false;
		}
	}

	internal class ConstantOrVariableSelectorCommon : ConstantOrVariableSelector
	{
		public static ConstantOrVariableSelectorCommon Default => new ConstantOrVariableSelectorCommon();

		private ConstantOrVariableSelectorCommon()
		{
		}

		public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
		{
			if (base.CheckIfVariable(injectionVariables))
			{
				return true;
			}

			if (CheckIfVariable(injectionVariables.Cast<IVariablesCommon>().ToArray()))
			{
				return true;
			}

			return false;
		}

		private static bool CheckIfVariable(IReadOnlyCollection<IVariablesCommon> injectionVariablesCommon)
		{
			if (injectionVariablesCommon.Select(i => i.Solution).SkipNullOrEmpty().IsVariable())
			{
				return true;
			}

			return false;
		}
	}

	internal class ConstantOrVariableSelectorDualA : ConstantOrVariableSelector
	{
		public static ConstantOrVariableSelectorDualA Default => new ConstantOrVariableSelectorDualA();

		private ConstantOrVariableSelectorDualA()
		{
		}

		public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
		{
			if (base.CheckIfVariable(injectionVariables))
			{
				return true;
			}

			if (CheckIfVariable(injectionVariables.Cast<IVariablesDualA>().ToArray()))
			{
				return true;
			}

			return false;
		}

		private static bool CheckIfVariable(IReadOnlyCollection<IVariablesDualA> injectionVariablesDualA)
		{
			// DualA reads SolutionA here, while DualB reads SolutionB. The same injections can
			// therefore be variable for one selector and constant for the other.
			if (injectionVariablesDualA.Select(i => i.SolutionA).SkipNullOrEmpty().IsVariable())
			{
				return true;
			}

			return false;
		}
	}

	internal class ConstantOrVariableSelectorDualB : ConstantOrVariableSelector
	{
		public static ConstantOrVariableSelectorDualB Default => new ConstantOrVariableSelectorDualB();

		private ConstantOrVariableSelectorDualB()
		{
		}

		public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
		{
			if (base.CheckIfVariable(injectionVariables))
			{
				return true;
			}

			if (CheckIfVariable(injectionVariables.Cast<IVariablesDualB>().ToArray()))
			{
				return true;
			}

			return false;
		}

		private static bool CheckIfVariable(IReadOnlyCollection<IVariablesDualB> injectionVariablesDualB)
		{
			if (injectionVariablesDualB.Select(i => i.SolutionB).SkipNullOrEmpty().IsVariable())
			{
				return true;
			}

			return false;
		}
	}
}
