/*
 * Contract for turning a reference-subtracted response into a solvent-corrected one. It also
 * exposes the correction curves the result is based on.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models.SolventCorrector
{
	public interface ISolventCorrector
	{
		IEnumerable<ICurveDataModel> SourceCurves { get; }

		double Correct(double refSubResponse, double refResponse, double baselineResponse, int cycle);
	}
}
