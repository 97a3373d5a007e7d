/*
 * Maps each three-slot Combination of None, Constant or Variable values to a Defaults pair built
 * from DefaultsType values. It does this through one static dictionary filled when the type is
 * first used. GetDefaults looks up a combination and falls back to Defaults.None for any
 * combination not listed. The table lists 21 of the 27 possible combinations. The unlisted ones
 * are (None, None, None), (None, None, Constant), (None, None, Variable), (Constant, None, None),
 * (Variable, None, None) and (Constant, None, Constant). A key only matches if Combination's own
 * equality treats a newly built instance as equal to the stored one.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Resources
{
	using System.Collections.Generic;
	using Defaults = Models.Defaults;

	/// <summary>
	/// Only read in the code shown; nothing here adds to or changes the table after initialisation.
	/// </summary>
	internal static class Scenarios
	{
		/// <summary>
		/// In every entry the second Defaults value is AnalyteOrSimilar when the third slot is None
		/// and Enhancement otherwise. The first value varies more. For example, (Variable,
		/// Constant, None) gives (Capture, AnalyteOrSimilar), (Variable, Constant, Variable) gives
		/// (Enhancement, Enhancement), and (Variable, None, Variable) gives (Capture, Enhancement).
		/// </summary>
		private static readonly Dictionary<Combination, Defaults> Map = new Dictionary<Combination, Defaults>
		{
			[new Combination(ConstantOrVariable.None, ConstantOrVariable.Constant, ConstantOrVariable.None)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.AnalyteOrSimilar),
			[new Combination(ConstantOrVariable.None, ConstantOrVariable.Variable, ConstantOrVariable.None)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.AnalyteOrSimilar),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Constant, ConstantOrVariable.None)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.AnalyteOrSimilar),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Variable, ConstantOrVariable.None)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.AnalyteOrSimilar),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Constant, ConstantOrVariable.None)] =
				new Defaults(DefaultsType.Capture, DefaultsType.AnalyteOrSimilar),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Variable, ConstantOrVariable.None)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.AnalyteOrSimilar),
			[new Combination(ConstantOrVariable.None, ConstantOrVariable.Constant, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Constant, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.None, ConstantOrVariable.Constant, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.Enhancement, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Constant, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.Enhancement, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.None, ConstantOrVariable.Variable, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Variable, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.None, ConstantOrVariable.Variable, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Variable, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Constant, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.Capture, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Constant, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.Enhancement, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Variable, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.AnalyteOrSimilar, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Variable, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.Enhancement, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Constant, ConstantOrVariable.None, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.Enhancement, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.None, ConstantOrVariable.Variable)] =
				new Defaults(DefaultsType.Capture, DefaultsType.Enhancement),
			[new Combination(ConstantOrVariable.Variable, ConstantOrVariable.None, ConstantOrVariable.Constant)] =
				new Defaults(DefaultsType.Capture, DefaultsType.Enhancement)
		};

		/// <summary>
		/// TryGetValue avoids a KeyNotFoundException. For example, (Constant, None, Constant) is
		/// absent, so it returns Defaults.None.
		/// </summary>
		public static Defaults GetDefaults(Combination combination) =>
			Map.TryGetValue(combination, out var result) ? result : Defaults.None;
	}
}
