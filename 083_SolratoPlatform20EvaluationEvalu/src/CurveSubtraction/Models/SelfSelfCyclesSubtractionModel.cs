/*
 * Maps each curve to a self-self curve in the same group. A self-self curve is one whose two
 * antibody solutions are equal and that the marker provider includes. Prepare must run before the
 * query methods. After Clear, or before any Prepare, both queries dereference null fields and
 * throw. Prepare regroups the curves and builds the map group by group. It then merges the groups
 * and keeps the set of mapped-to curves for fast lookup.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using CurveGrouping.Models;
    using CurveLogic;

    public sealed class SelfSelfCyclesSubtractionModel
    {
        private readonly ISelfSelfAntibodySolutionProvider _antibodySolutionProvider;
        private readonly ISelfSelfGroupingProvider _groupingProvider;
        private readonly IMarkerProvider _markerProvider;
        private IReadOnlyDictionary<ICurveModel, ICurveModel> _curveToSubtractionCurveDictionary;
        private HashSet<ICurveModel> _subtractionCurvesHashSet;

        public SelfSelfCyclesSubtractionModel(
            ISelfSelfAntibodySolutionProvider antibodySolutionProvider,
            ISelfSelfGroupingProvider groupingProvider,
            IMarkerProvider markerProvider)
        {
            _antibodySolutionProvider = antibodySolutionProvider;
            _groupingProvider = groupingProvider;
            _markerProvider = markerProvider;
        }

        public void PrepareSelfSelfCyclesSubtraction(IReadOnlyCollection<ICurveModel> curves)
        {
            _groupingProvider.SetCurves(curves);

            // Read after SetCurves, so the groups reflect the curves just passed in.
            CurveGroupModel[] curveGroups = _groupingProvider.CurveGroups.ToArray();
            var dictionaries = new IReadOnlyDictionary<ICurveModel, ICurveModel>[curveGroups.Length];

            for (int i = 0; i < curveGroups.Length; i++)
            {
                // The sorted order gives the solution provider the same input for the same curves.
                var curveGroupCurves = curveGroups[i].Curves.OrderUniquely().ToArray();
                IReadOnlyList<SelfSelfAntibodySolutions> antibodySolutions =
                    _antibodySolutionProvider.GetAntibodySolutions(curveGroupCurves);

                // Keyed by the shared solution. Two included self-self curves with the same
                // solution in one group make ToDictionary throw.
                Dictionary<string, ICurveModel> selfSelfDictionary = antibodySolutions
                    .Where(s => string.Equals(s.FirstSolution, s.SecondSolution, System.StringComparison.Ordinal) &&
                                _markerProvider.Included(s.CurveModel))
                    .ToDictionary(s => s.FirstSolution, s => s.CurveModel);

                // Each curve maps to the self-self curve that matches its first solution, and that
                // includes the self-self curve itself. For example, A(X,Y), B(X,X) and C(Z,Z) with
                // all included give A→B, B→B and C→C.
                dictionaries[i] = antibodySolutions
                    .Select(t => (regularCurve: t.CurveModel, selfSelfCurve: selfSelfDictionary.TryGetValue(t.FirstSolution, out var curveModel) ? curveModel : null))
                    .Where(t => t.selfSelfCurve != null)
                    .ToDictionary(t => t.regularCurve, t => t.selfSelfCurve);
            }

            // Merging throws if one curve appears in more than one group.
            _curveToSubtractionCurveDictionary = dictionaries.SelectMany(d => d).ToDictionary(p => p.Key, p => p.Value);
            _subtractionCurvesHashSet = _curveToSubtractionCurveDictionary.Values.ToHashSet();
        }

        public void ClearSelfSelfCyclesSubtraction()
        {
            _curveToSubtractionCurveDictionary = null;
            _subtractionCurvesHashSet = null;
        }

        /// <summary>
        /// Returns zero or one curve. A new list is built on each call.
        /// </summary>
        public List<ICurveModel> GetSelfSelfCyclesSubtractionCurves(ICurveModel curve)
        {
            if (_curveToSubtractionCurveDictionary.TryGetValue(curve, out ICurveModel curveModel))
            {
                return new List<ICurveModel> { curveModel };
            }

            return new List<ICurveModel>();
        }

        public bool IsSelfSelfCyclesSubtractionCurve(ICurveModel curve)
        {
            return _subtractionCurvesHashSet.Contains(curve);
        }
    }
}
