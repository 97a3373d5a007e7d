/*
 * Holds one thumbnail axis's scale mode and its manual minimum and maximum, both of which default
 * to 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class ThumbnailAxisSettingsEntity
	{
		public float ManualMin { get; set; }
		public float ManualMax { get; set; }
		public ScaleModeDal ScaleMode { get; set; }
	}
}
