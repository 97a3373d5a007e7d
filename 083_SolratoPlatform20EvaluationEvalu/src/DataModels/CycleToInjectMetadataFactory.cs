/*
 * Merges cycle-level metadata into each curve's metadata and attaches the result to that curve's
 * routine injection record, the one with type None and index 1. For each curve, the cycle entries
 * are copied first. Curve entries whose keys clash with a cycle key get an "@" suffix. CurveName,
 * DiodeRow and Warning entries are then appended, each only when no entry with that key exists
 * yet. The combined list becomes inject metadata with a leading "Sample_1_" removed from keys. If
 * the curve has no routine record, one is created at the curve's first x value; a curve without an
 * x start gets nothing.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using Solrato.Platform20.DAL.Entity.DataGenerators;
  using Solrato.Platform20.DAL.Entity.Models;

  /// <summary>
  /// This factory creates sub inject metadata from cycle metadata and injection routine data.
  /// </summary>
  public static class CycleToInjectMetadataFactory
  {
    /// <summary>
    /// Creates inject metadata collection and copies it to injection data entity.
    /// </summary>
    /// <param name="cycleMetaDataCollection">Cycle metadata.</param>
    /// <param name="curveEntities">Curve entities with injection routine data.</param>
    public static void CopyCycleToInjectMetadata(ICollection<CycleMetaData> cycleMetaDataCollection, IEnumerable<Curve> curveEntities)
    {
      // Built once from the cycle keys and shared by every curve, so each curve's clashing keys
      // are decorated the same way.
      var keyDecorator = new KeyDecorator(cycleMetaDataCollection.Select(m => m.Key).ToList());
      foreach (var curveEntity in curveEntities)
      {
        // Cycle entries are copied into new objects for each curve and placed first, so the Add
        // checks below see them. For example, a cycle key "Temp" and a curve key "Temp" end up as
        // "Temp" and "Temp@".
        var curveMetaDataCollection = cycleMetaDataCollection
          .Select(m => new CurveMetaData {Key = m.Key, Value = m.Value, ValueType = m.ValueType})
          .Concat(curveEntity.CurveMetaDataCollection.Select(m => keyDecorator.Decorate(m)))
          .ToList();
        AddCurveName(curveMetaDataCollection, curveEntity.CurveName);
        AddDiodeRow(curveMetaDataCollection, curveEntity.DiodeRow);
        AddWarning(curveMetaDataCollection, curveEntity.WarningType);

        if (curveMetaDataCollection.Any())
        {
          CopyCurveToInjectMetadata(curveMetaDataCollection, curveEntity);
        }
      }
    }

    private static void AddCurveName(ICollection<CurveMetaData> collection, string curveName)
    {
      // An existing CurveName entry, from the cycle or the curve, wins over the entity's name; a
      // null name is stored as an empty string.
      if (collection.Any(m => string.Equals(m.Key, "CurveName", StringComparison.Ordinal)))
      {
        return;
      }

      const byte stringType = 0;
      var metadata = new CurveMetaData {Key = "CurveName", Value = curveName ?? string.Empty, ValueType = stringType};
      collection.Add(metadata);
    }

    private static void AddDiodeRow(ICollection<CurveMetaData> collection, short? diodeRow)
    {
      // A null diode row adds nothing; a value such as 3 is stored as "3" with value type 1,
      // formatted with the invariant culture.
      if (!diodeRow.HasValue || collection.Any(m => string.Equals(m.Key, "DiodeRow", StringComparison.Ordinal)))
      {
        return;
      }

      const byte intType = 1;
      var metadata = new CurveMetaData {Key = "DiodeRow", Value = diodeRow.Value.ToString(CultureInfo.InvariantCulture), ValueType = intType};
      collection.Add(metadata);
    }

    private static void AddWarning(ICollection<CurveMetaData> collection, WarningType warningType)
    {
      if (collection.Any(m => string.Equals(m.Key, "Warning", StringComparison.Ordinal)))
      {
        return;
      }

      const byte stringType = 0;
      // The enum member name becomes the stored string value.
      var metadata = new CurveMetaData {Key = "Warning", Value = warningType.ToString(), ValueType = stringType};
      collection.Add(metadata);
    }

    private static void CopyCurveToInjectMetadata(IEnumerable<CurveMetaData> curveMetaDataCollection, Curve curveEntity)
    {
      var injectData = curveEntity.InjectDataCollection;
      // Only this None/index 1 record receives the metadata; other inject records of the curve are
      // left unchanged.
      var none1InjectData = injectData.FirstOrDefault(i => i.InjectType == InjectionType.None && i.Index == 1);

      // If no routine data exists (for example injections only contains inject marks)  
      if (none1InjectData == null)
      {
        // A null XStart means the curve has no x data, so no record is created and the metadata is
        // dropped.
        var x0 = curveEntity.CreateXyValues().XStart;
        if (x0 == null)
        {
          return;
        }

        // The record spans zero time at x0 and is added to the curve's collection, so a later pass
        // finds it instead of creating another.
        none1InjectData = new InjectData
        {
          InjectType = InjectionType.None,
          Index = 1,
          Solution = "(Data)",
          StartTime = x0.Value,
          StopTime = x0.Value
        };
        injectData.Add(none1InjectData);
      }

      var injectMetaDataCollection = curveMetaDataCollection
        .Select(m => ConvertCurveMetadataToInjectMetadata(none1InjectData, m))
        .ToList();
      foreach (var metadata in injectMetaDataCollection)
      {
        none1InjectData.InjectMetaDataCollection.Add(metadata);
      }
    }

    private static InjectMetaData ConvertCurveMetadataToInjectMetadata(InjectData injectData, CurveMetaData curveMetadata)
    {
      // The record is set as the navigation property as well as by id, and every value starts
      // unlocked.
      var injectMetadata = new InjectMetaData
      {
        InjectData = injectData,
        InjectDataId = injectData.InjectDataId,
        Key = TrimSample1(curveMetadata.Key),
        Value = curveMetadata.Value,
        ValueLocked = false,
        ValueType = curveMetadata.ValueType
      };
      return injectMetadata;
    }

    private static string TrimSample1(string value)
    {
      const string prefix = "Sample_1_";
      // "Sample_1_Conc" becomes "Conc", while null and keys without the prefix pass through. The
      // prefix is removed after decoration, so "Sample_1_X@" becomes "X@".
      return value == null || !value.StartsWith(prefix, StringComparison.Ordinal) ? value : value.Substring(prefix.Length);
    }

    private class KeyDecorator
    {
      private const string Decoration = "@";

      private readonly ICollection<string> _keys;

      public KeyDecorator(ICollection<string> keys)
      {
        _keys = keys;
      }

      /// <summary>
      /// Returns the same instance when the key is not a cycle key; otherwise it returns a copy
      /// whose key ends in "@".
      /// </summary>
      public CurveMetaData Decorate(CurveMetaData m)
      {
        if (!_keys.Contains(m.Key))
        {
          return m;
        }

        return new CurveMetaData {Key = m.Key + Decoration, Value = m.Value, ValueType = m.ValueType};
      }
    }
  }
}
