/*
 * Lists concentration units with None first; members have no explicit numbers, so they take 0 to
 * 12 by order, with uM at 1 and Percent at 12.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums
{
	public enum ConcentrationUnitTypeDal
	{
		None,
		uM,
		ug_per_ml,
		g_per_l,
		ng_per_ml,
		mM, 
		nM,
		mg_per_ml,
		M, 
		pM,
		pg_per_ml,
		Unit,
		Percent
	}
}
