/*
 * Internal disposable contract for boundaries. Boundaries are created against a cut-off callback
 * that receives their notifications. They are then queried per curve group and told when
 * recalculation is needed or group selection changed.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    internal interface IBoundariesViewModel : IDisposable
    {
        void CreateBoundaries(ICutOffCallback cutOffCallback);
        List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups);
        void RecalculationNeeded();
        void GroupSelectionChanged();
    }
}
