/*
 * Contract for a boundary line view model: it returns the boundary view models active for given
 * curve groups and holds the reference line connector callbacks.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Boundary
{
    public interface IBoundaryLineViewModel
    {
        List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups);
        ReadOnlyCollection<IReferenceLineConnectorCallback> ReferenceLineConnectorCallback { get; set; }
    }
}
