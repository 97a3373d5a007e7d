/*
 * Contract for refreshing an epitope binning result mapper, either from one curve group or on its
 * own, and for reading and writing the curves held by an epitope binning selection.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.SpreadsheetExportPresentation.Services
{
    public interface IEpitopeBinningResultUpdater
    {
        void UpdateResultMapper(EpitopeBinningResultMapper resultMapper, CurveGroupModel groupModel);
        void UpdateResultMapper(EpitopeBinningResultMapper resultMapper);
        /// <summary>
        /// Returns the same kind of collection that SetSelectedCurves writes back.
        /// </summary>
        IReadOnlyCollection<ICurveModel> GetSelectedCurves(EpitopeBinningSelection selection);
        void SetSelectedCurves(EpitopeBinningSelection selection, IReadOnlyCollection<ICurveModel> selectedCurves);
    }
}
