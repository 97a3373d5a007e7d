/*
 * Null-object boundaries view model: every call does nothing and ActiveBoundaries returns a fresh
 * empty list, so a holder can call it like any other boundaries view model and simply get no
 * boundaries back.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Boundary;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Common.PropertyChangedSupport;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CutoffRanking
{
    internal class NoBoundariesViewModel: PropertyChangedNotifier, IBoundariesViewModel
    {
        public void CreateBoundaries(ICutOffCallback cutOffCallback) { }

        public void RecalculationNeeded() { }

        public void GroupSelectionChanged() { }

        public List<IBoundaryViewModel> ActiveBoundaries(IEnumerable<CurveGroupModel> groups) { return new List<IBoundaryViewModel>(); }

        public void Dispose() { }
    }
}
