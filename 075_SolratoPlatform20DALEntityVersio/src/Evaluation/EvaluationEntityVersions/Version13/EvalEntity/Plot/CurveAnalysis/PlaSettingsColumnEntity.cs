/*
 * PLA settings-table column, a CurveSourceEntity tagged by a PlaSettingsColumnTypeDal value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class PlaSettingsColumnEntity : CurveSourceEntity
	{
		public PlaSettingsColumnTypeDal Type { get; set; }
	}
}
