/*
 * Pairs an optional float concentration, null when absent, with a value type tag.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	public class ConcentrationValueEntity
	{
		public float? Value { get; set; }

		public ConcentrationValueTypeDal ValueType { get; set; }
	}
}
