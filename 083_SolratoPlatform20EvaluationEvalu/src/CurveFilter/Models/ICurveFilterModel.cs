/*
 * Exposes every curve as a read-only collection, together with a Guid tied to filter changes.
 */
using System;
using System.Collections.ObjectModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
    public interface ICurveFilterModel
    {
        ReadOnlyCollection<ICurveModel> AllCurves { get; }
        Guid FilterChangedId { get; }
    }
}
