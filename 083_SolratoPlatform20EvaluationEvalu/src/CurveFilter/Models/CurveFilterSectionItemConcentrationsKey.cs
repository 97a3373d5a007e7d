/*
 * Provides a filter key that groups curves by their set of concentrations and concentration unit,
 * along with a value type that holds that set. The constructors sort the concentrations before
 * storing them, so equality, hashing and ordering do not depend on input order. A key counts as a
 * missing value when it has no concentrations or only nulls. Missing-injection keys come from
 * CreateMissingInjectionKey, which uses an empty list and the None unit.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Enums = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
  public class CurveFilterSectionItemConcentrationsKey : CurveFilterSectionItemKey
  {
    public CurveFilterSectionItemConcentrationsKey(CurveFilterSectionItemConcentrationsKeyEntity entity)
      : base(entity)
    {
      Value = new CurveFilterSectionItemConcentrationsKeyValue(entity.Value);
    }

    /// <summary>
    /// Public keys are never missing-injection keys; only CreateMissingInjectionKey sets that flag.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
      Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
    public CurveFilterSectionItemConcentrationsKey(
      IEnumerable<float?> concentrations, ConcentrationUnitDataModelType concentrationUnit)
      : this(concentrations, concentrationUnit, false)
    {
    }

    /// <summary>
    /// Sorting with OrderBy uses the default nullable comparer, which puts nulls before numbers.
    /// For example {2, null, 1} is stored as {null, 1, 2}, so {1, 2} and {2, 1} give equal keys.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
      Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
    private CurveFilterSectionItemConcentrationsKey(IEnumerable<float?> concentrations,ConcentrationUnitDataModelType concentrationUnit, bool isMissingInjection)
      :this(CurveFilterSectionItemConcentrationsKeyEntity.CreateCurveFilterSectionItemConcentrationsKeyEntity(
        new CurveFilterSectionItemConcentrationsKeyValueEntity(concentrations.OrderBy(c=>c).ToArray(), EnumConverter.MapByNameFast<Enums.ConcentrationUnitTypeDal>(concentrationUnit)), isMissingInjection))
    {
    }
    public static CurveFilterSectionItemConcentrationsKey CreateMissingInjectionKey()
    {
      return new CurveFilterSectionItemConcentrationsKey(new List<float?>(), ConcentrationUnitDataModelType.None, true);
    }

    private CurveFilterSectionItemConcentrationsKeyValue Value { get; }

    public override bool IsMissingValue => Value.IsMissingValue;

    /// <summary>
    /// Two keys are equal only when both their values and their missing-injection flags match.
    /// GetHashCode uses only the value, and keys that are equal always have equal values.
    /// </summary>
    protected bool Equals(CurveFilterSectionItemConcentrationsKey other)
    {
      if (other == null) return false;
      return Equals(Value, other.Value) && IsMissingInjection == other.IsMissingInjection;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((CurveFilterSectionItemConcentrationsKey)obj);
    }

    public override int GetHashCode()
    {
      return Value?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Missing-injection handling comes first. Next, missing values sort before present ones: when
    /// only this key is missing, true.CompareTo(false) is 1, and negating it gives -1. After that,
    /// keys order by unit, then by sorted concentrations element by element, then by count. For
    /// example [1,2] &lt; [1,3], and [1,2] &lt; [1,2,5].
    /// </summary>
    public override int CompareTo(CurveFilterSectionItemKey other)
    {
      if (IsAnyMissingInjection(other))
        return CompareIsMissingInjection(other);
      // Both keys reach this point only if the missing-injection check let them through, and the
      // cast below assumes that other is also a concentrations key.
      if (IsMissingValue || other.IsMissingValue)
        return -1 * IsMissingValue.CompareTo(other.IsMissingValue);

      var concentrationValue = ((CurveFilterSectionItemConcentrationsKey)other).Value;
      var valueIsNull = Value == null;
      var otherValueIsNull = concentrationValue == null;
      if (!valueIsNull && !otherValueIsNull)
      {
        // CompareUnitOrder may return any magnitude, so it is reduced to 1 or -1.
        var compareUnit = Value.ConcentrationUnit.CompareUnitOrder(concentrationValue.ConcentrationUnit);
        if (compareUnit != 0)
          return compareUnit > 0 ? 1 : -1; 
        var concentrationCount = Value.Concentrations.Count();
        var otherConcentrationCount = concentrationValue.Concentrations.Count();
        for (var index = 0; index < Math.Min(concentrationCount, otherConcentrationCount); index++)
        {
          // These are lifted comparisons on float?, so either is false when one side is null. A
          // null at some position therefore never decides the order, and the loop moves on to the
          // next position.
          if (Value.Concentrations[index] > concentrationValue.Concentrations[index])
            return 1;
          if (Value.Concentrations[index] < concentrationValue.Concentrations[index])
            return -1;
        }
        if (concentrationCount > otherConcentrationCount)
          return 1;
        if (concentrationCount < otherConcentrationCount)
          return -1;
        return 0;
      }

      if (valueIsNull && otherValueIsNull)
        return 0;
      if (!valueIsNull)
        return 1;
      return -1;
    }

    public override string ToString()
    {
      if (IsMissingInjection)
        return MissingInjectionDisplayString;
      if (IsMissingValue)
        return string.Empty;
      // Joins the sorted values and adds the unit display text, e.g. "0.5;1;2" followed by a space
      // and the unit.
      return string.Join(";", Value.Concentrations) + " " + Value.ConcentrationUnit.ToStringForDisplay();
    }
  }
  /// <summary>
  /// GetHashCode returns 0 for every key, so a hash-based collection using this comparer puts all
  /// keys in one bucket and relies entirely on Equals. Equals returns false whenever x is null.
  /// </summary>
  internal class CurveFilterSectionItemConcentrationsKeyComparer : IEqualityComparer<CurveFilterSectionItemConcentrationsKey>
  {
    public bool Equals(CurveFilterSectionItemConcentrationsKey x, CurveFilterSectionItemConcentrationsKey y)
    {
      if (x == null) return false;
      return x.Equals(y);
    }

    public int GetHashCode(CurveFilterSectionItemConcentrationsKey obj)
    {
      return 0;
    }
  }

  public class CurveFilterSectionItemConcentrationsKeyValue
  {
    public CurveFilterSectionItemConcentrationsKeyValue(
      CurveFilterSectionItemConcentrationsKeyValueEntity entity)
    {
      Entity = entity;
    }

    private CurveFilterSectionItemConcentrationsKeyValueEntity Entity { get; }

    /// <summary>
    /// Each read copies the entity's array into a new read-only list.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures",
      Justification = "Nullable is a generic under the hood, but does not increase experienced complexity.")]
    public ReadOnlyCollection<float?> Concentrations => Entity.Concentrations.ToList().AsReadOnly();

    public ConcentrationUnitDataModelType ConcentrationUnit
      => EnumConverter.MapByNameFast<ConcentrationUnitDataModelType>(Entity.ConcentrationUnit);

    /// <summary>
    /// Missing means an empty list or a list holding only nulls.
    /// </summary>
    public bool IsMissingValue => IsEmptyConcentrationValues(Concentrations);

    protected bool Equals(CurveFilterSectionItemConcentrationsKeyValue other)
    {
      if (other == null) return false;
      // Two values that are each empty or all-null can still differ here, e.g. [] and [null] fail
      // SequenceEqual and are not equal.
      if (IsEmptyConcentrationValues(Concentrations) != IsEmptyConcentrationValues(other.Concentrations)) return false;
      return Concentrations.SequenceEqual(other.Concentrations) && ConcentrationUnit == other.ConcentrationUnit;
    }

    private static bool IsEmptyConcentrationValues(ReadOnlyCollection<float?> concentrationValues)
    {
      if (concentrationValues.Count == 0)
        return true;
      if (concentrationValues.All(c => c == null))
        return true;

      return false;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((CurveFilterSectionItemConcentrationsKeyValue)obj);
    }

    public override int GetHashCode()
    {
      // Combines the element hashes as a base-31 polynomial, where a null element hashes to 0.
      // That result is multiplied by 397 and XORed with the unit's integer value. unchecked lets
      // overflow wrap around.
      var concentrationsHash = Concentrations?.Aggregate(0, (hash, c) => unchecked(hash * 31 + c.GetHashCode())) ?? 0;
      return unchecked(concentrationsHash * 397) ^ (int)ConcentrationUnit;     
    }
  }
}
