/*
 * Holds a single flag for logarithmic scaling of a thumbnail axis.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class ThumbnailLogAxisSettingsEntity
	{
		public bool IsLogarithmicScale { get; set; }
	}
}
