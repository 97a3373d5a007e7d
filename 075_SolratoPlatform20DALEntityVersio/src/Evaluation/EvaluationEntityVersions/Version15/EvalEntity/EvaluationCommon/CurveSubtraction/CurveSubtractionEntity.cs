/*
 * Curve subtraction settings: the selected mode plus optional blank-subtraction and
 * cycle-subtraction settings objects.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction
{
	public class CurveSubtractionEntity
	{
		/// <summary>
		/// Only the mode gets a starting value, NoSubtraction; both settings objects stay null
		/// until assigned.
		/// </summary>
		public CurveSubtractionEntity()
		{
			CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
		}

		public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

		public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

		public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
	}
}
