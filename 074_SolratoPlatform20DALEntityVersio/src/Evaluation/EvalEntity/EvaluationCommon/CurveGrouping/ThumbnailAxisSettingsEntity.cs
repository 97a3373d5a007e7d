/*
 * Holds the manual min and max and the scale mode for one thumbnail axis. A second, unrelated
 * class holds only a logarithmic flag.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping
{
	public class ThumbnailAxisSettingsEntity
	{
		public float ManualMin { get; set; }
		public float ManualMax { get; set; }
		public ScaleModeDal ScaleMode { get; set; }
	}

	/// <summary>
	/// Does not derive from ThumbnailAxisSettingsEntity, so it shares none of its members.
	/// </summary>
	public class ThumbnailLogAxisSettingsEntity
	{
		public bool IsLogarithmicScale { get; set; }
	}
}
