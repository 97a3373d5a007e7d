/*
 * Holds one numbered calibration curve as plain settable properties. It has two point lists, and a
 * four-parameter and a linear-regression expression, each kept both before and after
 * normalization. A value picks the expression type. No logic runs here, and every list and
 * expression stays null until a caller assigns it.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration
{
	public class CalibrationCurveEntity
	{
		public int Number { get; set; }

		public List<PointEntity> CalibrationPoints { get; set; }

		public List<PointEntity> CalibrationWithoutExpectedConcentrationPoints { get; set; }

		public FourParameterExpressionEntity FourParameterExpressionBeforeNormalization { get; set; }

		public FourParameterExpressionEntity FourParameterExpressionAfterNormalization { get; set; }

		public LinearRegressionExpressionEntity LinearRegressionExpressionBeforeNormalization { get; set; }

		public LinearRegressionExpressionEntity LinearRegressionExpressionAfterNormalization { get; set; }

		public CalibrationExpressionTypeDal CalibrationExpressionType { get; set; }
	}
}
