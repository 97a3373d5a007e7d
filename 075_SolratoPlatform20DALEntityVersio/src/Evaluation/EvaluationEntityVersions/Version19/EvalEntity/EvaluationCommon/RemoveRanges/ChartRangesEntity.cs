namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.RemoveRanges
{
	/// <summary>
	/// Matching flags used when removed ranges are applied across curves.
	/// </summary>
	public class ChartRangesEntity
	{
		/// <summary>
		/// Indicates if each curve has the same cycle number
		/// </summary>
		public bool MatchCycle { get; set; }

		/// <summary>
		/// Indicates if each curve has the same channel number
		/// </summary>
		public bool MatchChannel { get; set; }

		/// <summary>
		/// Indicates if each curve has the same flow cell number
		/// </summary>
		public bool MatchFlowCell { get; set; }

		/// <summary>
		/// Read-only parameter telling if the range is removed automatically around all injections (alpha behavior)
		/// </summary>
		public bool RemoveRangeAroundInject { get; set; }
	}
}
