/*
 * Supplies the curves that are to be solvent corrected, and accepts the corrected list back
 * through SetSolventCorrectedCurves.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
	public interface ISolventCorrectionDataProvider
	{
		IEnumerable<ICurveDataModel> CurvesForSolventCorrection();
		void SetSolventCorrectedCurves(List<ICurveDataModel> curves);
	}
}
