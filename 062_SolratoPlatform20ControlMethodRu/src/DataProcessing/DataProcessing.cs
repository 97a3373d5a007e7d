/*
 * Interfaces for cycle data processing. A time corrector maps raw millisecond times to corrected
 * ones. A cycle processor supplies report points, pending events, metadata and per-curve
 * sensorgram filter and aligner objects. A third interface exposes cycle-event notifications.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
  public interface ITimeCorrector
  {
    float GetTimeCorrection(int timeMillis);

    int GetCorrectedTimeMillis(int rawTimeMillis);
  }

  internal interface ICycleProcessor
  {
    FlowSystem.Ifc Ifc { get; }

    IEnumerable<PendingReportPoint> GetValidReportPointsForCurve(int curveCommandIndex);
    IEnumerable<CycleEvent> GetPendingCycleEvents();
    IEnumerable<Metadata.TaggedMetadata> GetPendingInjectionDataForCurve(Curve curve);

    Metadata.RackPositionsData GetRackPositionsData();
    List<Metadata.TaggedMetadata> GetUnfilteredCurveMetaData();
    SignalProcessing.SensorgramFilterForCurve CreateSensorgramFilterForCurve(bool enabled, string traceId);
    /// <summary>
    /// Takes the ITimeCorrector declared above, so the aligner depends on that interface rather
    /// than on a concrete corrector.
    /// </summary>
    SignalProcessing.ISensorgramTimeAlignerForCurve CreateSensorgramTimeAlignerForCurve
    (
        bool enabled,
        ITimeCorrector timeCorrector,
        float xOffsetS,
        float xDeltaS,
        string curveNameForLog
    );
  }

  internal interface ICycleEventManager
  {
    event EventHandler<EventArgs.InternalCycleEventAddedEventArgs> CycleEventAdded;
  }
}
