/*
 * Solvent correction state: whether it was performed, an extrapolation range, the curves used and
 * captions for the two charts.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SolventCorrection
{
	public class SolventCorrectionEntity
	{
		public bool SolventCorrectionPerformed {  get; set; }
		
		public int ExtrapolationRange {  get; set; }

		/// <summary>
		/// Not created by the class, so callers must assign the list before adding curves.
		/// </summary>
		public List<SolventCorrectionCurveEntity> CorrectionCurves { get; set; }
		
		public ChartCaptionEntity SolventCorrectionChartCaption { get; set; }
		
		public ChartCaptionEntity SensorgramChartCaption { get; set; }
	}
}
