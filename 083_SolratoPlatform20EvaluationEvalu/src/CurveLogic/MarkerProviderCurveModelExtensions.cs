/*
 * Lets callers pass an ICurveModel instead of its key. Each extension reads curveModel.CurveKey
 * and forwards it to the IMarkerProvider member of the same name, so results match the key-based
 * calls. A null curve model throws NullReferenceException when CurveKey is read, not
 * ArgumentNullException.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic
{
  public static class MarkerProviderCurveModelExtensions
  {
    public static bool Included(this IMarkerProvider markerProvider, ICurveModel curveModel)
      => markerProvider.Included(curveModel.CurveKey);

    public static bool Excluded(this IMarkerProvider markerProvider, ICurveModel curveModel)
      => markerProvider.Excluded(curveModel.CurveKey);

    public static bool IsCurveGloballyExcluded(this IMarkerProvider markerProvider, ICurveModel curveModel)
      => markerProvider.IsCurveGloballyExcluded(curveModel.CurveKey);

    public static bool HasCurveAnyMarker(this IMarkerProvider markerProvider, ICurveModel curveModel)
      => markerProvider.HasCurveAnyMarker(curveModel.CurveKey);

    public static List<string> AssignedCurveMarkerNames(this IMarkerProvider markerProvider, ICurveModel curveModel)
      => markerProvider.AssignedCurveMarkerNames(curveModel.CurveKey);

    public static List<string> AssignedExclusionNames(this IMarkerProvider markerProvider, ICurveModel curveModel)
      => markerProvider.AssignedExclusionNames(curveModel.CurveKey);

    /// <summary>
    /// Only the curve argument is converted; the marker key is passed through unchanged.
    /// </summary>
    public static bool HasCurveThisMarker(this IMarkerProvider markerProvider, ICurveModel curveModel, System.Guid thisMarkerKey)
      => markerProvider.HasCurveThisMarker(curveModel.CurveKey, thisMarkerKey);
  }
}
