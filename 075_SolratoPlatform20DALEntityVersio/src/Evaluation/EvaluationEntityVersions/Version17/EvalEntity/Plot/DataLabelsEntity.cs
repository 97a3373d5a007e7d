/*
 * Data label settings for a plot, recording which curve source the labels take their values from.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
	public class DataLabelsEntity
	{
		public CurveSourceEntity SelectedDataLabelSource { get; set; }
	}
}
