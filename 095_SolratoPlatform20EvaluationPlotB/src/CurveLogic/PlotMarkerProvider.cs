/*
 * Answers marker and exclusion queries for plot curve keys that may stand for two combined curves.
 * Each query splits the key with PlotCurveModel.SplitCurveKey, picks one of the parts and forwards
 * the query for that part to the wrapped MarkerProvider. The pick prefers an excluded part, second
 * before first, then a second part carrying any marker, else the first part. As a result a
 * combined curve counts as excluded when either of its parts is.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveLogic
{
    using System.Collections.Generic;

    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

    public class PlotMarkerProvider : IMarkerProvider
    {
        private readonly MarkerProvider _markerProvider;

        public PlotMarkerProvider(MarkerProvider markerProvider)
        {
            _markerProvider = markerProvider;
        }

        public bool Included(IKey curveKey)
        {
            // Defined as the negation of Excluded, so both go through the same key selection.
            return !Excluded(curveKey);
        }

        public bool Excluded(IKey curveKey)
        {
            // Worked case: if neither part is excluded, the chosen part is also not excluded and
            // the result is false; if either part is, that part is chosen and the result is true.
            var curveKeyToUse = GetCurveKeyToUseForMarkers(curveKey);
            return _markerProvider.Excluded(curveKeyToUse);
        }

        public bool IsCurveGloballyExcluded(IKey curveKey)
        {
            var curveKeyToUse = GetCurveKeyToUseForMarkers(curveKey);
            return _markerProvider.IsCurveGloballyExcluded(curveKeyToUse);
        }

        public bool HasCurveAnyMarker(IKey curveKey)
        {
            var curveKeyToUse = GetCurveKeyToUseForMarkers(curveKey);
            return _markerProvider.HasCurveAnyMarker(curveKeyToUse);
        }

        public List<string> AssignedCurveMarkerNames(IKey curveKey)
        {
            var curveKeyToUse = GetCurveKeyToUseForMarkers(curveKey);
            return _markerProvider.AssignedCurveMarkerNames(curveKeyToUse);
        }

        public List<string> AssignedExclusionNames(IKey curveKey)
        {
            var curveKeyToUse = GetCurveKeyToUseForMarkers(curveKey);
            return _markerProvider.AssignedExclusionNames(curveKeyToUse);
        }

        public bool HasCurveThisMarker(IKey curveKey, System.Guid thisMarkerKey)
        {
            var curveKeyToUse = GetCurveKeyToUseForMarkers(curveKey);
            return _markerProvider.HasCurveThisMarker(curveKeyToUse, thisMarkerKey);
        }

        private IKey GetCurveKeyToUseForMarkers(IKey curveKey)
        {
            // A key that does not combine two curves gives a null second key.
            var (firstCurveKey, secondCurveKey) = PlotCurveModel.SplitCurveKey(curveKey);
            return GetCurveKeyToUseForMarkers(firstCurveKey, secondCurveKey);
        }

        /// <summary>
        /// Selection order matters: exclusion is checked before markers, so an excluded part wins
        /// over a part that only carries markers.
        /// </summary>
        private IKey GetCurveKeyToUseForMarkers(IKey firstCurveKey, IKey secondCurveKey)
        {
            // A single-curve key is used directly, with no checks against the marker provider.
            if (secondCurveKey is null)
            {
                return firstCurveKey;
            }

            if (_markerProvider.Excluded(secondCurveKey))
            {
                return secondCurveKey;
            }

            if (_markerProvider.Excluded(firstCurveKey))
            {
                return firstCurveKey;
            }

            // With neither part excluded, the second part is used only if it has a marker of its
            // own; otherwise the first part is used.
            if (_markerProvider.HasCurveAnyMarker(secondCurveKey))
            {
                return secondCurveKey;
            }

            return firstCurveKey;
        }
    }
}
