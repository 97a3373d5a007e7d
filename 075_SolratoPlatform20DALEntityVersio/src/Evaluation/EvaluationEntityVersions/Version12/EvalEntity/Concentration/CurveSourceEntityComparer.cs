/*
 * Decides whether two curve sources refer to the same data. The base-typed SameSource first
 * requires identical runtime types. It then casts both arguments to the matching concrete type and
 * hands them to that type's overload, which compares only the identifying fields. SameInject
 * compares injection type and index and is shared by three of those overloads.
 */
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration
{
    public static class CurveSourceEntityComparer
    {
        /// <summary>
        /// Both arguments must be non-null, because GetType is called on each. Since the runtime
        /// types are equal, the cast of entity2 succeeds whenever the cast of entity1 does. Each
        /// call below binds at compile time to the typed overload rather than back to this method.
        /// Example: two ConcentrationColumnSourceEntity instances with equal ColumnType give true,
        /// while a GeneralVariableSourceEntity against a ReportPointSourceEntity stops at the type
        /// check with false.
        /// </summary>
        public static bool SameSource(CurveSourceEntity entity1, CurveSourceEntity entity2)
        {
            if (entity1.GetType() != entity2.GetType())
                return false;

            var generalVariableSourceEntity1 = entity1 as GeneralVariableSourceEntity;
            if (generalVariableSourceEntity1 != null)
                return SameSource(generalVariableSourceEntity1, entity2 as GeneralVariableSourceEntity);

            var concentrationColumnSourceEntity1 = entity1 as ConcentrationColumnSourceEntity;
            if (concentrationColumnSourceEntity1 != null)
                return SameSource(concentrationColumnSourceEntity1, entity2 as ConcentrationColumnSourceEntity);

            var injectVariableSourceEntity1 = entity1 as InjectVariableSourceEntity;
            if (injectVariableSourceEntity1 != null)
                return SameSource(injectVariableSourceEntity1, entity2 as InjectVariableSourceEntity);

            var userDefinedVariableSourceEntity1 = entity1 as UserDefinedVariableSourceEntity;
            if (userDefinedVariableSourceEntity1 != null)
                return SameSource(userDefinedVariableSourceEntity1, entity2 as UserDefinedVariableSourceEntity);

            var reportPointSourceEntity1 = entity1 as ReportPointSourceEntity;
            if (reportPointSourceEntity1 != null)
                return SameSource(reportPointSourceEntity1, entity2 as ReportPointSourceEntity);

            // Reached for a type that is none of the five above and derives from none of them, so
            // two such instances never count as the same, even if all their fields match.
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
            // Both the injected variable and its injection type and index must match.
            return entity1.InjectVariable == entity2.InjectVariable && 
                   SameInject(entity1.Inject, entity2.Inject);
        }

        public static bool SameSource(UserDefinedVariableSourceEntity entity1, UserDefinedVariableSourceEntity entity2)
        {
            // Two sources match only when the numeric flag, the injection type and index, and the
            // name all agree. Under String.Equals, two null names count as equal.
            if (entity1.IsNumeric != entity2.IsNumeric)
                return false;

            if (!SameInject(entity1.InjectionTypeAndIndexModel, entity2.InjectionTypeAndIndexModel))
                return false;

            if (!String.Equals(entity1.Name, entity2.Name))
                return false;

            return true;
        }

        public static bool SameSource(ReportPointSourceEntity entity1, ReportPointSourceEntity entity2)
        {
            if (entity1.ResponseType != entity2.ResponseType)
                return false;

            // ReportPointKey and its nested sub-index entity must be non-null on both sides,
            // because every check below dereferences them. The report point type is compared
            // ordinally, so names that differ only in case do not match.
            if (!SameInject(entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity, entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity))
                return false;

            if (!String.Equals(entity1.ReportPointKey.ReportPointType, entity2.ReportPointKey.ReportPointType, StringComparison.Ordinal))
                return false;

            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex != entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex)
                return false;

            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount != entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount)
                return false;

            return true;
        }

        public static bool SameInject(InjectionTypeAndIndexEntity inject1, InjectionTypeAndIndexEntity inject2)
        {
            return inject1.InjectionType == inject2.InjectionType && 
                   inject1.Index == inject2.Index;
        }
    }
}
