/*
 * Decides whether two curve source entities point at the same data source. The base-typed
 * SameSource first requires identical runtime types, then hands the pair to the overload for that
 * subtype, which compares only the fields that identify the source. SameInject is shared by the
 * inject, user-defined and report point comparisons to match injection type and index. All
 * arguments must be non-null, since every path dereferences them.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration
{
    public static class CurveSourceEntityComparer
    {
        public static bool SameSource(CurveSourceEntity entity1, CurveSourceEntity entity2)
        {
            // Exact runtime types must match, so a subclass and its base never compare equal; this
            // also guarantees the as-casts below succeed.
            if (entity1.GetType() != entity2.GetType())
            {
                return false;
            }

            // Each branch hands the same-typed pair to its specific overload.
            if (entity1 is GeneralVariableSourceEntity)
            {
                return SameSource((GeneralVariableSourceEntity) entity1, entity2 as GeneralVariableSourceEntity);
            }

            if (entity1 is ConcentrationColumnSourceEntity)
            {
                return SameSource((ConcentrationColumnSourceEntity) entity1,
                                  entity2 as ConcentrationColumnSourceEntity);
            }

            if (entity1 is InjectVariableSourceEntity)
            {
                return SameSource((InjectVariableSourceEntity) entity1, entity2 as InjectVariableSourceEntity);
            }

            if (entity1 is UserDefinedVariableSourceEntity)
            {
                return SameSource((UserDefinedVariableSourceEntity) entity1, entity2 as UserDefinedVariableSourceEntity);
            }

            if (entity1 is ReportPointSourceEntity)
            {
                return SameSource((ReportPointSourceEntity) entity1, entity2 as ReportPointSourceEntity);
            }

            // A source type not handled above compares unequal even to an identical instance.
            return false;
        }

        public static bool SameSource(GeneralVariableSourceEntity entity1, GeneralVariableSourceEntity entity2)
        {
            return entity1.VariableType == entity2.VariableType;
        }

        public static bool SameSource(ConcentrationColumnSourceEntity entity1, ConcentrationColumnSourceEntity entity2)
        {
            return entity1.ColumnType == entity2.ColumnType;
        }

        public static bool SameSource(InjectVariableSourceEntity entity1, InjectVariableSourceEntity entity2)
        {
            // Equal only when both the inject variable and the injection's type and index match.
            return entity1.InjectVariable == entity2.InjectVariable && SameInject(entity1.Inject, entity2.Inject);
        }

        public static bool SameSource(UserDefinedVariableSourceEntity entity1, UserDefinedVariableSourceEntity entity2)
        {
            if (entity1.IsNumeric != entity2.IsNumeric)
            {
                return false;
            }

            if (!SameInject(entity1.InjectionTypeAndIndexModel, entity2.InjectionTypeAndIndexModel))
            {
                return false;
            }

            // Static string.Equals compares ordinally and treats two null names as equal.
            if (string.Equals(entity1.Name, entity2.Name) == false)
            {
                return false;
            }

            return true;
        }

        public static bool SameSource(ReportPointSourceEntity entity1, ReportPointSourceEntity entity2)
        {
            // Checks response type, then injection, report point type, sub-injection index and
            // count, returning false at the first difference; ReportPointKey and its nested
            // injection entities must be set on both.
            if (entity1.ResponseType != entity2.ResponseType)
            {
                return false;
            }

            if (!SameInject(entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity,
                            entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity))
            {
                return false;
            }

            // Report point types are compared ordinally, so names differing only in case count as
            // different sources.
            if (
                !string.Equals(entity1.ReportPointKey.ReportPointType, entity2.ReportPointKey.ReportPointType,
                               System.StringComparison.Ordinal))
            {
                return false;
            }

            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex !=
                entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex)
            {
                return false;
            }

            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount !=
                entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Two injections match when both injection type and index are equal; the same type with
        /// index 1 and index 2 does not match.
        /// </summary>
        public static bool SameInject(InjectionTypeAndIndexEntity inject1, InjectionTypeAndIndexEntity inject2)
        {
            return inject1.InjectionType == inject2.InjectionType && inject1.Index == inject2.Index;
        }
    }
}
