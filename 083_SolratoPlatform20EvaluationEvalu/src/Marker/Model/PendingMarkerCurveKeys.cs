/*
 * Collects the curve keys waiting on one marker, identified by its Guid, without storing any key
 * twice.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
  public class PendingMarkerCurveKeys
  {
    public Guid MarkerKey { get; }

    private readonly List<IKey> _curveKeys;

    public IReadOnlyCollection<IKey> CurveKeys => _curveKeys.AsReadOnly();

    public PendingMarkerCurveKeys(Guid markerKey, List<IKey> curveKeys)
    {
      MarkerKey = markerKey;
      _curveKeys = curveKeys;
    }

    public void AddCurveKeys(IEnumerable<IKey> curveKeys)
    {
      // Where runs lazily inside the loop, so each incoming key is checked against the list as it
      // grows, and repeats within the argument are skipped too.
      IEnumerable<IKey> keysToAdd = curveKeys.Where(k => !_curveKeys.Contains(k));
      foreach (IKey key in keysToAdd)
      {
        _curveKeys.Add(key);
      }
    }
  }
}
