/*
 * Decides whether two curve point source entities describe the same data source. The first
 * SameSource overload requires both arguments to have exactly the same runtime type. It then
 * dispatches to the overload for that type, which compares only the fields that identify the
 * source; the entities themselves are never compared by reference. Sources tied to an injection
 * share SameInject, which matches injection type and index. Both entities must be non-null, as
 * must every injection entity that SameInject reads.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource
{
    public static class CurveSourceEntityComparer
    {
        public static bool SameSource(CurveSourceEntity entity1, CurveSourceEntity entity2)
        {
            // GetType is exact, so an instance of a derived type never matches an instance of its
            // base type. A null on either side throws NullReferenceException here.
            if (entity1.GetType() != entity2.GetType())
            {
                return false;
            }

            // Because the runtime types are already equal, each 'entity2 as' cast below yields a
            // non-null value of the matched type.
            switch (entity1)
            {
                case GeneralVariableSourceEntity variableSourceEntity:
                    return SameSource(variableSourceEntity, entity2 as GeneralVariableSourceEntity);
                case ConcentrationColumnSourceEntity concentrationColumnSourceEntity:
                    return SameSource(concentrationColumnSourceEntity, entity2 as ConcentrationColumnSourceEntity);
                case InjectVariableSourceEntity injectVariableSourceEntity:
                    return SameSource(injectVariableSourceEntity, entity2 as InjectVariableSourceEntity);
                case UserDefinedVariableSourceEntity userDefinedVariableSourceEntity:
                    return SameSource(userDefinedVariableSourceEntity, entity2 as UserDefinedVariableSourceEntity);
                case ReportPointSourceEntity reportPointSourceEntity:
                    return SameSource(reportPointSourceEntity, entity2 as ReportPointSourceEntity);
                case EpitopeBinningColumnSourceEntity epitopeBinningColumnSourceEntity:
                    return SameSource(epitopeBinningColumnSourceEntity, entity2 as EpitopeBinningColumnSourceEntity);
                case SubtractionCurvePointSourceEntity subtractionCurvePointSourceEntity:
                    return SameSource(subtractionCurvePointSourceEntity, entity2 as SubtractionCurvePointSourceEntity);
                case EpitopeBinningHeatMapColumnSourceEntity epitopeBinningHeatMapColumnSourceEntity:
                    return SameSource(epitopeBinningHeatMapColumnSourceEntity, entity2 as EpitopeBinningHeatMapColumnSourceEntity);
                case FormulaPointSourceEntity formulaPointSourceEntity:
                    return SameSource(formulaPointSourceEntity, entity2 as FormulaPointSourceEntity);
                // A type with no case, including the base type itself, is reported as different
                // even when both arguments are the same instance.
                default:
                    return false;
            }
        }

        /// <summary>
        /// General variable sources are identified by VariableType alone; any other fields are
        /// ignored.
        /// </summary>
        public static bool SameSource(GeneralVariableSourceEntity entity1, GeneralVariableSourceEntity entity2)
        {
            return entity1.VariableType == entity2.VariableType;
        }

        public static bool SameSource(ConcentrationColumnSourceEntity entity1, ConcentrationColumnSourceEntity entity2)
        {
            return entity1.ColumnType == entity2.ColumnType;
        }

        /// <summary>
        /// The variable and the injection it is read from must both match. Inject must be non-null
        /// on both sides, because SameInject dereferences it.
        /// </summary>
        public static bool SameSource(InjectVariableSourceEntity entity1, InjectVariableSourceEntity entity2)
        {
            return entity1.InjectVariable == entity2.InjectVariable &&
                   SameInject(entity1.Inject, entity2.Inject);
        }

        /// <summary>
        /// Checks run in this order: numeric flag, then injection type and index, then Name. The
        /// static string.Equals compares Name ordinally and treats two nulls as equal.
        /// </summary>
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

            return string.Equals(entity1.Name, entity2.Name) && string.Equals(entity1.Name, entity2.Name);
        }

        /// <summary>
        /// A report point source matches when the response type, the report point type and, where
        /// present, the full injection position all match.
        /// </summary>
        public static bool SameSource(ReportPointSourceEntity entity1, ReportPointSourceEntity entity2)
        {
            if (entity1.ResponseType != entity2.ResponseType)
            {
                return false;
            }

            // The comparison is ordinal, so report point types that differ only in case count as
            // different.
            if (!string.Equals(entity1.ReportPointKey.ReportPointType, entity2.ReportPointKey.ReportPointType, StringComparison.Ordinal))
            {
                return false;
            }

            // With no injection on either side the sub-injection fields are not consulted, so such
            // keys match on type alone.
            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity == null &&
                entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity == null)
            {
                return true;
            }

            // An injection on exactly one side is a mismatch; this check also guards the
            // dereferences below.
            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity == null ||
                entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity == null)
            {
                return false;
            }

            if (!SameInject(entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity,
              entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity))
            {
                return false;
            }


            // Example: the same injection type and index with SubInjectionIndex 0 versus 1 yields
            // false, and so does an equal index with SubInjectionCount 2 versus 3.
            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex != entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex)
            {
                return false;
            }

            if (entity1.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount != entity2.ReportPointKey.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Matches on InjectionType and Index only; both arguments must be non-null.
        /// </summary>
        public static bool SameInject(InjectionTypeAndIndexEntity inject1, InjectionTypeAndIndexEntity inject2)
        {
            return inject1.InjectionType == inject2.InjectionType && inject1.Index == inject2.Index;
        }

        public static bool SameSource(EpitopeBinningColumnSourceEntity entity1, EpitopeBinningColumnSourceEntity entity2)
        {
            return entity1.ColumnType == entity2.ColumnType;
        }

        public static bool SameSource(EpitopeBinningHeatMapColumnSourceEntity entity1, EpitopeBinningHeatMapColumnSourceEntity entity2)
        {
            return entity1.ColumnType == entity2.ColumnType;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "entity2", Justification =
          "Symmetry with similar methods.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "entity1", Justification =
          "Symmetry with similar methods.")]
        public static bool SameSource(SubtractionCurvePointSourceEntity entity1, SubtractionCurvePointSourceEntity entity2)
        {
            // Any two subtraction sources count as the same, so for this type only the
            // runtime-type check in the dispatcher decides the result.
            return true;
        }

        public static bool SameSource(FormulaPointSourceEntity entity1, FormulaPointSourceEntity entity2)
        {
            // Equals is called on entity1's values, so its Formula, Name and Unit must be
            // non-null. The checks stop at the first mismatch.
            return entity1.Formula.Equals(entity2.Formula) &&
                   entity1.Name.Equals(entity2.Name) &&
                   entity1.Unit.Equals(entity2.Unit);
        }
    }
}
