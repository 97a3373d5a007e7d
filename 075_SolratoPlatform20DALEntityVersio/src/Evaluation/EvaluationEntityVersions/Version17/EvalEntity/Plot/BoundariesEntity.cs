/*
 * Boundary and ranking settings for a plot: a boundaries mode, lists of BoundaryEntity and
 * RankingEntity, and integer index fields for the slope, slow dissociation and R-larger-than-Rmax
 * settings. Each BoundaryEntity ties a group id and a value type to a numeric value, a selected
 * control, a ranking id and a hit percentage.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.RankingCutOff;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot
{
	public class BoundariesEntity
	{
		public BoundariesModeDal BoundariesMode { get; set; }
		public List<BoundaryEntity> Boundaries { get; set; }
		public List<RankingEntity> Rankings { get; set; }
		public int SlopeSettingIndex { get; set; }
		public int SlowDissociationSettingIndex { get; set; }
		public int RLargerThanRmaxSettingIndex { get; set; }
	}


	public class BoundaryEntity
	{
		public const int DefaultBindingLevelPercent = 10;

		public string GroupId { get; set; }
		public BoundaryValueTypeDal ValueType { get; set; }
		public double Value { get; set; }
		public string SelectedControl { get; set; }
		public int RankingId { get; set; }
		public int PercentHits { get; set; }
	}


}
