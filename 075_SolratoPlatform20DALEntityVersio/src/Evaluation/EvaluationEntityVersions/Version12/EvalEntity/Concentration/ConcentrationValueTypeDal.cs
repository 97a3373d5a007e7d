/*
 * Qualifies a concentration as not available, equal to, greater than or less than a value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
	public enum ConcentrationValueTypeDal
	{
		NotAvailable = 0,
		EqualTo = 1,
		GreaterThan = 2,
		LessThan = 3
	}
}
