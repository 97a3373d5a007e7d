/*
 * Pairs a Combination with a VariablesType under the name AnalyteOrSimilar, both set once through
 * the constructor and exposed read-only.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
	public class CombinationAndAnalyteOrSimilar
	{
		public Combination Combination { get; }

		public VariablesType AnalyteOrSimilar { get; }

		public CombinationAndAnalyteOrSimilar(Combination combination, VariablesType analyteOrSimilar)
		{
			Combination = combination;
			AnalyteOrSimilar = analyteOrSimilar;
		}
	}
}
