/*
 * Gathers pending curve keys per marker in a dictionary keyed by marker Guid. The first non-empty
 * batch creates an entry and later batches merge into it. Add folds another PendingMarkers in
 * entry by entry, and CurveKeys flattens every entry into one distinct sequence.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
  public class PendingMarkers
  {
    public IEnumerable<PendingMarkerCurveKeys> PendingMarkerCurveKeysCollection => _pendingMarkerCurveKeysDictionary.Values;

    public IEnumerable<IKey> CurveKeys => _pendingMarkerCurveKeysDictionary.Values.SelectMany(m => m.CurveKeys).Distinct();

    private readonly Dictionary<Guid, PendingMarkerCurveKeys> _pendingMarkerCurveKeysDictionary = new Dictionary<Guid, PendingMarkerCurveKeys>();

    public void AddPendingMarkerCurveKeys(Guid markerKey, IEnumerable<IKey> curveKeys)
    {
      // Materialising once lets the emptiness check and the stored list use the same items; an
      // empty batch never creates an entry.
      List<IKey> keys = curveKeys.ToList();

      if (!keys.Any())
      {
        return;
      }

      if (!_pendingMarkerCurveKeysDictionary.ContainsKey(markerKey))
      {
        PendingMarkerCurveKeys pendingMarkerCurveKeys = new PendingMarkerCurveKeys(markerKey, keys);
        _pendingMarkerCurveKeysDictionary.Add(markerKey, pendingMarkerCurveKeys);
      }
      else
      {
        _pendingMarkerCurveKeysDictionary[markerKey].AddCurveKeys(keys);
      }
    }

    public void Add(PendingMarkers pendingMarkers)
    {
      foreach (PendingMarkerCurveKeys pendingMarkerCurveKeys in pendingMarkers.PendingMarkerCurveKeysCollection)
      {
        AddPendingMarkerCurveKeys(pendingMarkerCurveKeys.MarkerKey, pendingMarkerCurveKeys.CurveKeys);
      }
    }
  }
}
