/*
 * PLA results-table column, a CurveSourceEntity tagged by a PlaResultsColumnTypeDal value.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
{
	public class PlaResultColumnEntity : CurveSourceEntity
	{
		public PlaResultsColumnTypeDal Type { get; set; }
	}
}
