/*
 * Wraps the list of sample curves, each with its own removed ranges.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
{
	public class SampleCurveCollectionEntity
	{
		public List<KinCurveEntity> CurveList { get; set; }
	}
}
