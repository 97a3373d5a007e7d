/*
 * Stores each cycle's used curves by cycle number, keeping only sensorgram curves unless
 * non-sensorgram support is on. On request, it builds one flow channel map per cycle from those
 * filtered lists. CreateFlowChannelMaps must run before GetFlowChannelMap. An unknown cycle number
 * throws KeyNotFoundException in either getter.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Linq;
  using Solrato.Platform20.DAL.Entity.DataGenerators;
  using Solrato.Platform20.DAL.Entity.Models;

  /// <summary>
  /// Data provider of curve entities and flow channel map per cycle.
  /// It is concurrency safe with read-only access.
  /// </summary>
  public sealed class DataModelFactoryCycleDataProvider
  {
    private readonly IReadOnlyDictionary<short, List<Curve>> _cycleNumberToCurveEntitiesMap;

    private IReadOnlyDictionary<short, Dictionary<short, InjectionIndexConverter>> _cycleNumberToFlowChannelMapOfMap;

    public IEnumerable<short> CycleNumbers => _cycleNumberToCurveEntitiesMap.Keys;

    public DataModelFactoryCycleDataProvider(IEnumerable<Cycle> cycles, bool supportNonSensorgramCurves)
    {
      // ToDictionary throws if two cycles share a cycle number.
      _cycleNumberToCurveEntitiesMap = new ConcurrentDictionary<short, List<Curve>>(
        cycles.ToDictionary(
          cy => cy.CycleNumber,
          cy => cy.Curves.Where(e => supportNonSensorgramCurves || e.IsSensorgramCurve()).Where(e => e.IsUsed).ToList()));
    }

    public void CreateFlowChannelMaps()
    {
      // Each call rebuilds every map from the filtered curve lists and replaces the previous set.
      _cycleNumberToFlowChannelMapOfMap = new ConcurrentDictionary<short, Dictionary<short, InjectionIndexConverter>>(
        _cycleNumberToCurveEntitiesMap
          .ToDictionary(p => p.Key, p => InjectionIndexConverter.CreateFlowChannelMap(p.Value)));
    }

    public IReadOnlyList<Curve> GetCurveEntities(short cycleNumber)
    {
      return _cycleNumberToCurveEntitiesMap[cycleNumber];
    }

    public IReadOnlyDictionary<short, InjectionIndexConverter> GetFlowChannelMap(short cycleNumber)
    {
      // Before CreateFlowChannelMaps has run, the field is null and this lookup throws.
      return _cycleNumberToFlowChannelMapOfMap[cycleNumber];
    }
  }
}
