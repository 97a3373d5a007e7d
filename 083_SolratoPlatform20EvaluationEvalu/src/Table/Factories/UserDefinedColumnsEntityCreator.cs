/*
 * Produces one persistence entity for each user-defined variable of each joined injection whose
 * type is in the allowed list, with the variables collected from the included curves. The entities
 * are streamed lazily, so the provider and the curves are read only when the result is enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories
{
    public static class UserDefinedColumnsEntityCreator
    {
        /// <summary>
        /// Injection types that can carry user-defined variables; joined injections of any other
        /// type produce no entities.
        /// </summary>
        private static readonly IReadOnlyList<InjectionDataModelType> InjectsWithUserDefinedVariables = new List<InjectionDataModelType>
        {
            InjectionDataModelType.Capture,
            InjectionDataModelType.Analyte,
            InjectionDataModelType.General,
            InjectionDataModelType.SingleCycleKinetics,
            InjectionDataModelType.Aba,
            InjectionDataModelType.Dual
        }.AsReadOnly();

        public static IEnumerable<CurveSourceEntity> SourceEntitiesForUserDefinedVariables(
            IReadOnlyCollection<ICurveDataModel> includedCurves,
            IInjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // A null joined-injection list yields an empty sequence instead of failing.
            if (injectionAssignmentsProvider.AllInjectionsJoined == null) yield break;

            var injections = injectionAssignmentsProvider.AllInjectionsJoined
                .Where(inj => InjectsWithUserDefinedVariables.Contains(inj.InjectionType));

            foreach (var injWithName in injections)
            {
                // This type and index both matches the curves' injections and becomes the entity's
                // key; two joined injections that map to the same value each yield their own
                // entities.
                var inject = injWithName.ToTypeAndIndexIgnoreNamedSubInjection();
                foreach (var variable in UserDefinedVariables(includedCurves, inject))
                {
                    yield return new UserDefinedVariableSourceEntity
                    {
                        Name = variable.Key,
                        InjectionTypeAndIndexModel = inject.Entity,
                        IsNumeric = variable.IsNumericalValue
                    };
                }
            }
        }

        private static IEnumerable<IUserDefinedVariable> UserDefinedVariables(
            IEnumerable<ICurveDataModel> includedCurves,
            InjectionTypeAndIndexModel inject)
        {
            var variables = new List<IUserDefinedVariable>();
            foreach (var curve in includedCurves)
            {
                // Only the first injection of the curve with an equal type and index is used;
                // curves without it add nothing.
                var injectModel = curve.InjectionModels.FirstOrDefault(inj => Equals(inj.InjectionTypeAndIndexModel, inject));
                if (injectModel != null)
                {
                    variables.AddRange(injectModel.UserDefinedVariables);
                }
            }

            // Variables are deduplicated by Key, keeping the first in curve order, so its numeric
            // flag decides IsNumeric. For example, "Batch" numeric on curve 1 and text on curve 2
            // gives one numeric entity.
            return variables.GroupBy(v => v.Key).Select(g => g.First());
        }
    }
}
