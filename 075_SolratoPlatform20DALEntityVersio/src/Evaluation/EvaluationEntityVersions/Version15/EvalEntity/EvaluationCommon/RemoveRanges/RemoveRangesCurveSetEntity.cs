/*
 * Collection of per-curve removed-range entries; Items is null until assigned.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges
{
	public class RemoveRangesCurveSetEntity
	{
		public List<RemoveRangesCurveEntity> Items { get; set; }
	}
}
