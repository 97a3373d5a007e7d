/*
 * For one curve key, the ranges removed from the curve and whether the range around an injection
 * is also removed.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
	public class KinCurveEntity
	{
		public string CurveKey { get; set; }
		
		public List<RangeEntity> RemovedRanges { get; set; }

		public bool RemoveRangeAroundInject { get; set; }
	}
}
