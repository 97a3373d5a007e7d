/*
 * Holds a plot's boundary mode together with its lists of boundaries and rankings, plus three
 * integer setting indexes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot
{
	using System.Collections.Generic;
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.RankingCutOff;

	public class BoundariesEntity
	{
		public BoundariesModeDal BoundariesMode { get; set; }

		public List<BoundaryEntity> Boundaries { get; set; }

		public List<RankingEntity> Rankings { get; set; }

		/// <summary>
		/// These indexes are plain ints with no range check here, and each reads 0 when unset.
		/// </summary>
		public int SlopeSettingIndex { get; set; }

		public int SlowDissociationSettingIndex { get; set; }

		public int RLargerThanRmaxSettingIndex { get; set; }
	}
}
