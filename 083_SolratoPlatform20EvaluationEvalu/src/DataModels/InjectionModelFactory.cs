/*
 * Assembles injection models from flat sub-injection data. Rows are grouped by injection type and
 * then by index, each group becomes one injection model, and the results are ordered by start
 * time. The converter turns each group's type and stored index into a per-type index. Aba and Dual
 * groups must hold exactly two sub-injections and take their user-defined variables from the
 * second one. Every other type takes them from the first row and gets a common model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal static class InjectionModelFactory
    {
        public static IEnumerable<IInjectionModel> CreateInjectionModels(IEnumerable<InjectDataDataModel> injectDataDataModels, InjectionIndexConverter injectionIndexConverter)
        {
            var injectionModels = new List<IInjectionModel>();
            // Example: two Aba rows with index 1 and two Dual rows with index 1 give two groups of
            // two rows, because type is grouped before index.
            var groupedByInjectionType = injectDataDataModels.GroupBy(i => i.InjectType);

            foreach (var groupByInjectionType in groupedByInjectionType)
            {
                var groupedByIndex = groupByInjectionType.GroupBy(id => id.Index);

                foreach (var groupByIndex in groupedByIndex)
                {
                    var subInjections = groupByIndex.Select(id => id).ToList();
                    // Groups from GroupBy are never empty, so First cannot throw here, and all
                    // rows in a group share the same type and index.
                    var firstSubInjection = subInjections.First();
                    var injectionType = firstSubInjection.InjectType;
                    var injectionTypeIndex = injectionIndexConverter.GetInjectionTypeIndex(injectionType, firstSubInjection.Index);
                    var injectionTypeAndIndex = new InjectionTypeAndIndexModel(injectionType, injectionTypeIndex);
                    var userDefinedVariables = GetUserDefinedVariables(subInjections);

                    injectionModels.Add(CreateInjectionModel(subInjections, userDefinedVariables, injectionTypeAndIndex));
                }
            }

            // The sort is lazy and runs on each enumeration of the result; OrderBy is stable, so
            // injections with equal start times keep their group order.
            return injectionModels.OrderBy(i => i.StartTime);
        }

        /// <summary>
        /// Position of the sub-injection holding the user-defined variables, as in
        /// GetUserDefinedVariables: the second for Aba and Dual, else the first.
        /// </summary>
        public static int GetInjectDataIndexForUserDefinedVariables(Solrato.Platform20.DAL.Entity.Models.InjectionType injectionType)
        {
            // Takes the DAL InjectionType enum, while the rest of this class compares
            // InjectionDataModelType values.
            return injectionType == Solrato.Platform20.DAL.Entity.Models.InjectionType.Aba ||
                   injectionType == Solrato.Platform20.DAL.Entity.Models.InjectionType.Dual ? 1 : 0;
        }

        private static ICollection<IUserDefinedVariable> GetUserDefinedVariables(IEnumerable<InjectDataDataModel> subInjections)
        {
            // Reuses the sequence when it already is an array; the List passed by
            // CreateInjectionModels is copied once.
            var subInjectionArray = subInjections as InjectDataDataModel[] ?? subInjections.ToArray();
            var subInjection = subInjectionArray.First();

            if (subInjection.InjectType == InjectionDataModelType.Aba ||
                subInjection.InjectType == InjectionDataModelType.Dual)
            {
                // An Aba or Dual group with one row or with three or more rows throws instead of
                // picking a row.
                if (subInjectionArray.Length != 2)
                {
                    throw new ArgumentException("The injection does not have two sub injections.", nameof(subInjections));
                }
                subInjection = subInjectionArray.ElementAt(1);
            }
            return subInjection.UserDefinedVariables;
        }

        private static InjectionModel CreateInjectionModel(
            List<InjectDataDataModel> subInjections,
            ICollection<IUserDefinedVariable> userDefinedVariables,
            InjectionTypeAndIndexModel injectionTypeAndIndexModel)
        {
            // Dispatch uses the type stored in the type-and-index model, which came from the
            // group's first row.
            switch (injectionTypeAndIndexModel.InjectionType)
            {
                case InjectionDataModelType.Aba:
                    return new InjectionModelAba(subInjections, userDefinedVariables, injectionTypeAndIndexModel);
                case InjectionDataModelType.Dual:
                    return new InjectionModelDual(subInjections, userDefinedVariables, injectionTypeAndIndexModel);
                default:
                    return new InjectionModelCommon(subInjections, userDefinedVariables, injectionTypeAndIndexModel);
            }
        }
    }
}
