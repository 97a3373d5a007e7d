/*
 * Holds removed ranges: a set of curves, each with a curve key, its list of ranges and its own
 * around-injection flag.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges
{
	public class RemoveRangesCurveSetEntity
	{
		public List<RemoveRangesCurveEntity> Items { get; set; }
	}

	/// <summary>
	/// This RemoveRangeAroundInject is separate from the flag on ChartRangesEntity, and no code
	/// here links them.
	/// </summary>
	public class RemoveRangesCurveEntity
	{
		public string CurveKey { get; set; }
		public List<RangeEntity> RemovedRanges { get; set; }
		public bool RemoveRangeAroundInject { get; set; }
	}

	/// <summary>
	/// Nothing enforces Endpoint1 ≤ Endpoint2. Offset is stored alongside the endpoints without
	/// being applied here.
	/// </summary>
	public class RangeEntity
	{
		public float Endpoint1 { get; set; }
		public float Endpoint2 { get; set; }
		public float Offset { get; set; }
	}
}
