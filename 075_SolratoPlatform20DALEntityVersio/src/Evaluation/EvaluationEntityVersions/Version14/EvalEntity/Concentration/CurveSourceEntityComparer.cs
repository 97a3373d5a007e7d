using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration
{
  /// <summary>
  /// Decides whether two curve sources of this version yield the same curve values, dispatching on
  /// the runtime type of the first entity.
  /// </summary>
  public static class CurveSourceEntityComparer
  {
    /// <summary>Compares two CurveSourceEntities and returns whether they are sources to the same curve values. </summary>
    /// <param name="entity1">First entity</param>
    /// <param name="entity2">Second entity</param>
    /// <returns>True if entity1 is the same source as entity2, otherwise false.</returns>
    public static bool SameSource(CurveSourceEntity entity1, CurveSourceEntity entity2)
    {
      // Exact runtime types must match, so a derived type never equals its base; after this check
      // the casts of entity2 below cannot yield null. Both arguments must be non-null, or GetType
      // throws.
      if (entity1.GetType() != entity2.GetType())
        return false;

      var entityAsGeneralVariable = entity1 as GeneralVariableSourceEntity;
      if (entityAsGeneralVariable != null)
        return SameSource(entityAsGeneralVariable, entity2 as GeneralVariableSourceEntity);

      var entityAsConcentrationColumn = entity1 as ConcentrationColumnSourceEntity;
      if (entityAsConcentrationColumn != null)
        return SameSource(entityAsConcentrationColumn, entity2 as ConcentrationColumnSourceEntity);

      var entityAsInjectVariable = entity1 as InjectVariableSourceEntity;
      if (entityAsInjectVariable != null)
        return SameSource(entityAsInjectVariable, entity2 as InjectVariableSourceEntity);

      var entityAsUserDefinedVariable = entity1 as UserDefinedVariableSourceEntity;
      if (entityAsUserDefinedVariable != null)
        return SameSource(entityAsUserDefinedVariable, entity2 as UserDefinedVariableSourceEntity);

      // Any other source type, including a bare CurveSourceEntity, is never the same source as
      // anything, even itself.
      var entityAsReportPoint = entity1 as ReportPointSourceEntity;
      return entityAsReportPoint != null && SameSource(entityAsReportPoint, entity2 as ReportPointSourceEntity);
    }

    /// <summary>Compares two GeneralVariableSourceEntities and returns whether they are sources to the same curve values. </summary>
    /// <param name="entity1">First entity</param>
    /// <param name="entity2">Second entity</param>
    /// <returns>True if the entities have the same variable config, otherwise false.</returns>
    public static bool SameSource(GeneralVariableSourceEntity entity1, GeneralVariableSourceEntity entity2)
    {
      // Only the variable type takes part; any other state of the entities is ignored.
      return entity1.VariableType == entity2.VariableType;
    }

    /// <summary>Compares two ConcentrationColumnSourceEntities and returns whether they are sources to the same curve values. </summary>
    /// <param name="entity1">First entity</param>
    /// <param name="entity2">Second entity</param>
    /// <returns>True if the entities have the same config, otherwise false.</returns>
    public static bool SameSource(ConcentrationColumnSourceEntity entity1, ConcentrationColumnSourceEntity entity2)
    {
      // Only the column type takes part in the comparison.
      return entity1.ColumnType == entity2.ColumnType;
    }

    /// <summary>Compares two InjectVariableSourceEntities and returns whether they are sources to the same curve values. </summary>
    /// <param name="entity1">First entity</param>
    /// <param name="entity2">Second entity</param>
    /// <returns>True if entity1 is the same source as entity2, otherwise false.</returns>
    public static bool SameSource(InjectVariableSourceEntity entity1, InjectVariableSourceEntity entity2)
    {
      // Both the variable and the injection (type and index) must match; Inject must be non-null
      // on both sides.
      return entity1.InjectVariable == entity2.InjectVariable && SameInject(entity1.Inject, entity2.Inject);
    }

    /// <summary>Compares two UserDefinedVariableSourceEntities and returns whether they are sources to the same curve values. </summary>
    /// <param name="entity1">First entity</param>
    /// <param name="entity2">Second entity</param>
    /// <returns>True if entity1 is the same source as entity2, otherwise false.</returns>
    public static bool SameSource(UserDefinedVariableSourceEntity entity1, UserDefinedVariableSourceEntity entity2)
    {
      // Cheap value checks run before the name comparison; any mismatch returns false at once.
      if (entity1.IsNumeric != entity2.IsNumeric)
        return false;

      if (!SameInject(entity1.InjectionTypeAndIndexModel, entity2.InjectionTypeAndIndexModel))
        return false;

      // Ordinal and case-sensitive; two null names count as equal.
      if (!string.Equals(entity1.Name, entity2.Name))
        return false;

      return true;
    }

    /// <summary>Compares two ReportPointSourceEntities and returns whether they are sources to the same curve values. </summary>
    /// <param name="entity1">First entity</param>
    /// <param name="entity2">Second entity</param>
    /// <returns>True if entity1 is the same source as entity2, otherwise false.</returns>
    public static bool SameSource(ReportPointSourceEntity entity1, ReportPointSourceEntity entity2)
    {
      // ReportPointKey and its nested injection entities must be non-null on both sides, or this
      // throws.
      if (entity1.ResponseType != entity2.ResponseType)
        return false;

      if (!SameInject(entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity,
                     entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity))
      {
        return false;
      }

      // Ordinal comparison, so report point types that differ only in case are different sources.
      if (!String.Equals(entity1.ReportPointKey.ReportPointType, entity2.ReportPointKey.ReportPointType, StringComparison.Ordinal))
        return false;

      // Two report points with the same type and injection are still distinct sources when the
      // sub-injection index or count differs.
      if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex != entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex)
        return false;

      if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount != entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount)
        return false;

      return true;
    }

    /// <summary>Compares two InjectionTypeAndIndexEntities and returns whether they are the same. </summary>
    /// <param name="inject1">First entity</param>
    /// <param name="inject2">Second entity</param>
    /// <returns>True if the entities have the same inject type and index, otherwise false.</returns>
    public static bool SameInject(InjectionTypeAndIndexEntity inject1, InjectionTypeAndIndexEntity inject2)
    {
      // Neither argument may be null; type and index together identify the injection.
      return inject1.InjectionType == inject2.InjectionType && inject1.Index == inject2.Index;
    }
  }
}
