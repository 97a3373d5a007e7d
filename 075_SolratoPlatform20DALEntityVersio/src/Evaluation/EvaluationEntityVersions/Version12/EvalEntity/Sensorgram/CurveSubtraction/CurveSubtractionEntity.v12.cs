/*
 * Holds curve subtraction settings: a mode, a selection flag, and the blank and cycle subtraction
 * details.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction
{
	using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction;

	public class CurveSubtractionEntity
	{
		/// <summary>
		/// Sets the mode explicitly so that a new instance reads NoSubtraction rather than the
		/// enum's zero value.
		/// </summary>
		public CurveSubtractionEntity()
		{
			this.CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
		}

		public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

		public bool IsSelected { get; set; }

		public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

		public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
	}
}
