/*
 * Builds the Inject column group for a set of curves. It gathers the injection type-and-index
 * pairs from all curves, removes duplicates and orders them. For each pair it emits the fixed
 * inject variable columns and then the user-defined variable columns. Every column couples a DAL
 * source entity that references the injection's entity with a runtime source object.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories
{
    public static class InjectColumnsFactory
    {
        public static ReadOnlyCollection<CurveSourceColumnModel> Create(IReadOnlyCollection<ICurveModel> curves)
        {
            var injectColumns = new List<CurveSourceColumnModel>();

            // Distinct relies on the injection models' equality, so pairs that compare equal
            // across several curves produce one set of columns. The ordering keeps each
            // injection's columns together in a predictable sequence.
            foreach (var inject in curves.SelectMany(c => c.Injections.InjectTypeAndIndexModels).Distinct().OrderByInjectionTypeAndIndex())
            {
                // Within one injection, the fixed inject variable columns are added before the
                // user-defined ones.
                injectColumns.AddRange(CurvePointSourceColumnFactory.InjectColumns(inject).Select(c => InjectColumn(inject, c)));
                // User-defined variables are looked up across all curves for this injection, not
                // per curve.
                injectColumns.AddRange(CurvePointSourceColumnFactory.UserDefinedVariableModels(curves, inject).Select(v => UserDefinedColumn(inject, v)));
            }

            // AsReadOnly wraps the list, so callers cannot add or remove columns from the result.
            return injectColumns.AsReadOnly();
        }

        private static CurveSourceColumnModel UserDefinedColumn(InjectionTypeAndIndexModel inject, UserDefinedVariableModel userDefinedVariable)
        {
            // The user-defined variable's key becomes the persisted column name. Its numeric flag
            // is copied so the stored entity records whether the column holds numbers.
            var name = userDefinedVariable.UserDefinedVariable.Key;
            var isNumeric = userDefinedVariable.UserDefinedVariable.IsNumericalValue;
            return new CurveSourceColumnModel(
                EntityFor(inject, name, isNumeric),
                ColumnGroupType.Inject,
                inject,
                new UserDefinedVariableSource(userDefinedVariable));
        }

        private static CurveSourceColumnModel InjectColumn(InjectionTypeAndIndexModel inject, InjectVariableType injectType)
        {
            return new CurveSourceColumnModel(
                EntityFor(injectType, inject),
                ColumnGroupType.Inject,
                inject,
                new InjectVariableSource(inject, injectType));
        }

        private static CurveSourceEntity EntityFor(InjectVariableType injectVariable, InjectionTypeAndIndexModel inject)
        {
            return new InjectVariableSourceEntity
            {
                Inject = inject.Entity,
                InjectVariable = EnumConverter.MapByNameFast<InjectVariableTypeDal>(injectVariable)
            };
        }

        /// <summary>
        /// This overload differs from the inject-variable one only in parameter order and in
        /// returning the concrete user-defined entity type.
        /// </summary>
        private static UserDefinedVariableSourceEntity EntityFor(InjectionTypeAndIndexModel inject, string variableName, bool isNumeric)
        {
            return new UserDefinedVariableSourceEntity
            {
                InjectionTypeAndIndexModel = inject.Entity,
                Name = variableName,
                IsNumeric = isNumeric
            };
        }
    }
}
