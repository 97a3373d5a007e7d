/*
 * Provides a filter key that holds a value from one of four domain enums: step purpose, sensorgram
 * type, control type or flow cell type. The value is stored in the entity as the matching DAL enum
 * and converted back on every read. Both directions match enum members by name through the
 * ToDalTypeMap pairs. Keys sort by their display text, so the order follows the display names
 * rather than the enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Enums = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using CycleDataModel = Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.CycleDataModel;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models
{
  public class CurveFilterSectionItemEnumKey : CurveFilterSectionItemKey
  {
    public CurveFilterSectionItemEnumKey(CurveFilterSectionItemEnumKeyEntity entity): base(entity)
    {
    }

    public CurveFilterSectionItemEnumKey(Enum key) : this(key, false)
    {
    }

    /// <summary>
    /// ToDalValue throws KeyNotFoundException when the enum type is not in ToDalTypeMap.
    /// </summary>
    private CurveFilterSectionItemEnumKey(Enum key, bool isMissingInjection) : this(CurveFilterSectionItemEnumKeyEntity.CreateCurveFilterSectionItemEnumKeyEntity(ToDalValue(key), isMissingInjection))
    {
    }

    /// <summary>
    /// The enum argument is needed even for a missing-injection key, because it fixes the DAL enum
    /// type stored in the entity. Its value still passes through the name mapping.
    /// </summary>
    public static CurveFilterSectionItemEnumKey CreateMissingInjectionKey(Enum enumDummy)
    {
      return new CurveFilterSectionItemEnumKey(enumDummy, true);
    }

    private CurveFilterSectionItemEnumKeyEntity EnumEntity => (CurveFilterSectionItemEnumKeyEntity)Entity;
    /// <summary>
    /// An enum key always has a value, so it is never missing. Only the missing-injection flag
    /// marks absence.
    /// </summary>
    public override bool IsMissingValue => false;     

    public Enum Value => FromDalValue(EnumEntity.Value);

    private static Enum FromDalValue(Enum value)
    {
      return MapEnumByName(value, FromDalType(value.GetType()));
    }

    private static Enum ToDalValue(Enum value)
    {
      return MapEnumByName(value, ToDalEnum(value.GetType()));
    }

    private static Enum MapEnumByName(Enum value, Type targetType)
    {
      // Calls the generic EnumConverter.MapByNameFast<T> through reflection, because the target
      // type is only known at run time. It throws if no public method with that name exists.
      return (Enum)typeof(EnumConverter).GetMethod("MapByNameFast").MakeGenericMethod(targetType).Invoke(null, new object[] { value });
    }

    private static readonly Dictionary<Type, Type> ToDalTypeMap = new Dictionary<Type, Type>
    {
      { typeof(CycleDataModel.StepPurposeDataModelType), typeof(Enums.StepPurposeTypeDal) },
      { typeof(SensorgramType), typeof(Enums.SensorgramTypeDal) },
      { typeof(ControlDataModelType), typeof(Enums.ControlTypeDal) },
      { typeof(FlowCellType), typeof(Enums.FlowCellTypeDal)}
    };

    private static Type FromDalType(Type dalType)
    {
      // Reverse lookup by DAL type. Single throws if the DAL type appears zero times or more than
      // once among the map values.
      return ToDalTypeMap.Single(v => v.Value == dalType).Key;
    }

    private static Type ToDalEnum(Type enumType)
    {
      return ToDalTypeMap[enumType];
    }

    protected bool Equals(CurveFilterSectionItemEnumKey other)
    {
      if (other == null) return false;
      return Equals(Value, other.Value) && IsMissingInjection == other.IsMissingInjection;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((CurveFilterSectionItemEnumKey)obj);
    }

    public override int GetHashCode()
    {
      return Value?.GetHashCode() ?? 0;
    }

    /// <summary>
    /// Must have an entry for every domain type in ToDalTypeMap, or ToString throws
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Dictionary<Type, Func<Enum, string>> ToDisplayNameMap = new Dictionary<Type, Func<Enum, string>>
    {
      {typeof(CycleDataModel.StepPurposeDataModelType), e => EnumDisplayNames.ToDisplayName((CycleDataModel.StepPurposeDataModelType) e)},
      {typeof(SensorgramType), e => ((SensorgramType) e).ToDisplayName()},
      {typeof(ControlDataModelType), e => EnumDisplayNames.ToDisplayName((ControlDataModelType)e)},
      {typeof(FlowCellType), e => ((FlowCellType) e).ToDisplayName()}
    };

    /// <summary>
    /// The cast throws InvalidCastException if other is a different key kind. The comparison uses
    /// ordinal, case-insensitive display strings, so missing-injection keys sort by
    /// MissingInjectionDisplayString like any other text.
    /// </summary>
    public override int CompareTo(CurveFilterSectionItemKey other)
    {      
      var otherKey = (CurveFilterSectionItemEnumKey)other;
      return string.Compare(ToString(), otherKey.ToString(), StringComparison.OrdinalIgnoreCase);
    }

    public override string ToString()
    {
      if (IsMissingInjection)
        return MissingInjectionDisplayString;

      return ToDisplayNameMap[Value.GetType()](Value);
    }
  }
}
