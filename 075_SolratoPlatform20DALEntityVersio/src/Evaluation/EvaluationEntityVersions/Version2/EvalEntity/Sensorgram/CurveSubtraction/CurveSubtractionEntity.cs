/*
 * Holds curve subtraction settings: a mode, a selection flag, and the settings for blank and cycle
 * subtraction. The constructor sets only the mode, so both settings objects start null.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurveSubtraction
{
	public class CurveSubtractionEntity
	{
		public CurveSubtractionEntity()
		{
			// Sets the mode explicitly so that a new instance does not depend on the enum's
			// default zero value.
			CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
		}

		public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

		public bool IsSelected { get; set; }

		public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

		public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
	}
}
