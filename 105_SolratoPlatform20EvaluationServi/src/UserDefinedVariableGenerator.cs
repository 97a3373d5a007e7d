/*
 * Creates empty user-defined variable columns for injection edits from two sources: variables
 * found on the curves' injections and columns shown in a template evaluation.
 * CreateUserDefinedVariables runs the curve-based step first and the template step second, and
 * both hand their column lists to VariableEditApplier.CreateEmptyUserDefinedVariables with the
 * same injection edit list. Curve-based columns are built per distinct injection type and index,
 * with one column per variable name found in that group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.Services
{
    static class UserDefinedVariableGenerator
    {
        public static void CreateUserDefinedVariables(IEnumerable<ICurveDataModel> curves, EvaluationEntity templateEvaluationEntity, VariableEditApplier variableEditApplier, List<InjectionEditEntity> injectionEditEntities)
        {
            // Both steps write into the same injectionEditEntities, so the template columns are
            // applied after the curve-derived ones.
            CreateSameUserDefinedVariablesForAllInjectionsOfSameTypeAndIndex(curves, variableEditApplier, injectionEditEntities);

            CreateUserDefinedVariablesAccordingToMethod(templateEvaluationEntity, variableEditApplier, injectionEditEntities);
        }

        private static void CreateSameUserDefinedVariablesForAllInjectionsOfSameTypeAndIndex(IEnumerable<ICurveDataModel> curves, VariableEditApplier variableEditApplier, List<InjectionEditEntity> injectionEditEntities)
        {
            // ToList runs the lazy iterator once, so grouping happens before the applier receives
            // the columns.
            List<UserDefinedVariableColumnEntity> columnsToBe = CreateEmptyUserDefinedVariablesIterator(GetInjectionsWithUserDefinedVariables(curves)).ToList();

            variableEditApplier.CreateEmptyUserDefinedVariables(columnsToBe, injectionEditEntities);
        }

        private static IEnumerable<InjectionWithUserDefinedVariables> GetInjectionsWithUserDefinedVariables(IEnumerable<ICurveDataModel> curves)
        {
            // Each injection becomes one record holding its type and index, a list of its
            // variables and its sub-injection count taken with SubInjectionFilter.All.
            return curves.SelectMany(c => c.InjectionModels).Select(i => new InjectionWithUserDefinedVariables(i.InjectionTypeAndIndexModel, i.UserDefinedVariables.ToList(), i.SubInjectionCount(SubInjectionFilter.All)));
        }

        /// <summary>
        /// A lazy iterator: nothing is grouped until it is enumerated, and every new enumeration
        /// repeats the whole grouping.
        /// </summary>
        public static IEnumerable<UserDefinedVariableColumnEntity> CreateEmptyUserDefinedVariablesIterator(IEnumerable<InjectionWithUserDefinedVariables> injections)
        {
            // Grouping relies on the equality of InjectionTypeAndIndexModel, so injections count
            // as the same group only when those values compare equal.
            foreach (var injectionGroup in injections.GroupBy(i => i.InjectionTypeAndIndexModel))
            {
                // If "pH" is numeric on two injections of a group but text on a third, its column
                // is not numeric; it is numeric only when every occurrence is.
                var keyToIsNumericalMap = injectionGroup.SelectMany(i => i.UserDefinedVariables).GroupBy(u => u.Key).ToDictionary(u => u.Key, g => g.All(u => u.IsNumericalValue)); // the dictionary maps each key to an indicator whether the value is numerical for all occurences

                List<string> variableNames = keyToIsNumericalMap.Select(g => g.Key).ToList();

                foreach (string variableName in variableNames)
                {
                    // The sub-index range runs from 0 to the largest sub-injection count in the
                    // group; with counts 2 and 3, every column of that group spans 0 to 3.
                    yield return new UserDefinedVariableColumnEntity()
                    {
                        InjectionTypeAndIndexAndSubIndexEntity = new InjectionTypeAndIndexAndSubIndexEntity(new InjectionTypeAndIndexEntity()
                        {
                            InjectionType = EnumConverter.MapByNameFast<InjectionTypeDal>(injectionGroup.Key.InjectionType),
                            Index = injectionGroup.Key.Index
                        }, 0, injectionGroup.Max(i => i.SubInjectionCount)),
                        VariableName = variableName,
                        IsNumeric = keyToIsNumericalMap[variableName]
                    };
                }
            }
        }

        /// <summary>
        /// Adds the user-defined columns that the template evaluation shows, so a later evaluation
        /// gets the same columns as its template.
        /// </summary>
        private static void CreateUserDefinedVariablesAccordingToMethod(EvaluationEntity templateEvaluationEntity, VariableEditApplier variableEditApplier, List<InjectionEditEntity> injectionEditEntities)
        {
            var columns = templateEvaluationEntity?.VariableEditEntity?.ShownColumns;

            // A missing template, variable edit entity or shown column list means no template
            // columns are added.
            if (columns == null)
                return;

            List<UserDefinedVariableColumnEntity> columnsToBe = columns.Select(c => c.UserDefinedVariableColumnEntity).Where(u => u != null).ToList(); // Variable Edit Entity might contain multiple columns per ColumnDescrioptionEntity, i.e. each ColumnDescriptionEntity may have a Time, Channel, concentration etc column. Only UserDefinedVariableColumns require action, so try to get those. There is maximal one per ColumnDescriptionEntity, therefore this is ok.

            variableEditApplier.CreateEmptyUserDefinedVariables(columnsToBe, injectionEditEntities);
        }
    }
}
