/*
 * Forwards solvent correction calls to the EvaluationData given at construction. It reads the
 * curves to correct from that object and hands corrected curves back to it, keeping no state of
 * its own.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.Models
{
    public class SolventCorrectionDataProvider : ISolventCorrectionDataProvider
    {
        private readonly EvaluationData _evaluationData;

        public SolventCorrectionDataProvider(EvaluationData evaluationData)
        {
            _evaluationData = evaluationData;
        }

        public IEnumerable<ICurveDataModel> CurvesForSolventCorrection()
        {
            return _evaluationData.CurvesForSolventCorrection();
        }

        /// <summary>
        /// The list is passed on as is, not copied.
        /// </summary>
        public void SetSolventCorrectedCurves(List<ICurveDataModel> curves)
        {
            _evaluationData.SetSolventCorrectedCurves(curves);
        }
    }
}
