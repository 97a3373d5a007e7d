/*
 * Declares how to read the keys of the selected sensorgram curves and how to request a selection
 * by curve keys.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Selection
{
    public interface IEpitopeBinningSensorgramSelection
    {
        IEnumerable<IKey> SelectedCurves { get; }
        void SelectCurves(IEnumerable<IKey> curveKeys);
    }
}
