/*
 * Builds a fully populated default SensorgramEntity from the evaluation's data providers and
 * injection assignments. CreateDefaultEntity first resolves the default variable and response
 * injections, then assembles every sub-entity, mostly by delegating to the models' own
 * CreateDefaultEntity methods. The variable injection resolved first is handed on to the column
 * builder, so the table's inject columns point at the same injection stored on the entity. The
 * column and sort-order builders are lazy iterators that run only when CreateDefaultEntity calls
 * ToList on them.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Table.Factories;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.GuiState;

namespace Solrato.Platform20.Evaluation.SensorgramBusiness.Models
{
    /// <summary>
    ///     Creates a <see cref="SensorgramEntity" /> containing all subentities with properly formatted default entities.
    /// </summary>
    public static partial class SensorgramEntityCreator
    {
        /// <summary>
        ///     Creates a <see cref="SensorgramEntity" /> containing all subentities with properly formatted default entities.
        /// </summary>
        public static SensorgramEntity CreateDefaultEntity(IEvaluationItemDataProvider dataProvider,
            ICurveFilterDataProvider curveFilterDataProvider, IUserDefinedVariableProvider userDefinedVariableProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // Both default injections come from the separated sub-injection view of the
            // assignments, and each domain enum is converted to its DAL counterpart by matching
            // member names rather than numeric values.
            var separatedInjections = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated;
            // This instance is built before the entity because its VariableInjection is also
            // passed to CreateDefaultColumns below. That keeps the ContactTime and
            // DissociationTime columns tied to the same injection type and index.
            var variableAndResponseInjections = new VariableAndResponseInjectionsEntity
            {
                VariableInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                {
                    InjectionType =
                        EnumConverter.MapByName<InjectionTypeDal>(separatedInjections.DefaultVariableInjection.InjectionType),
                    Index = separatedInjections.DefaultVariableInjection.Index,
                    NamedSubInjection =
                        EnumConverter.MapByName<NamedSubInjectionTypeDal>(
                            separatedInjections.DefaultVariableInjection.NamedSubInjection)
                },
                ResponseInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                {
                    InjectionType =
                        EnumConverter.MapByName<InjectionTypeDal>(separatedInjections.DefaultResponseInjection.InjectionType),
                    Index = separatedInjections.DefaultResponseInjection.Index,
                    NamedSubInjection =
                        EnumConverter.MapByName<NamedSubInjectionTypeDal>(
                            separatedInjections.DefaultResponseInjection.NamedSubInjection)
                }
            };

            // The default curve grouping is by channel, while the table rows are sorted by run
            // number, then channel, then curve id.
            return new SensorgramEntity
            {
                GuiState = SensorgramGuiStateModel.CreateDefaultEntity(),

                CurveFilterEntity = CreateDefaultCurveFilterEntity(curveFilterDataProvider, injectionAssignmentsProvider),
                GroupingEntity = CreateDefaultGroupingEntity(userDefinedVariableProvider),
                GroupingMode = SensorgramCurveGroupingModeDal.Channel,
                ChartTabEntity = CreateDefaultChartTabEntity(),
                MarkerAssignments = MarkerAssignmentsModel.CreateDefaultEntity(),
                ThumbnailSettings = ThumbnailSettingsModel.CreateDefaultEntity(),
                VariableAndResponseInjections = variableAndResponseInjections,
                Columns = new ColumnsEntity
                {
                    Columns = CreateDefaultColumns(dataProvider, injectionAssignmentsProvider,
                                    variableAndResponseInjections.VariableInjection)
                                .ToList(),
                    SortOrder = DefaultSortOrder().ToList()
                },
                RemoveRangesCurveSetEntity = RemoveRangesCurveSetModel.CreateDefaultEntity()
            };
        }

        /// <summary>
        /// The chart tab is created already selected, with default chart and curve-subtraction
        /// settings.
        /// </summary>
        internal static ChartTabEntity CreateDefaultChartTabEntity()
        {
            return new ChartTabEntity
            {
                IsSelected = true,
                SensorgramChartEntity = SensorgramChartModel.CreateDefaultEntity(),
                CurveSubtractionEntity =
                    EvaluationManagement.CurveSubtraction.Models.CurveSubtractionModel.CreateDefaultEntity()
            };
        }

        /// <summary>
        /// Yields sort keys in priority order: run number first, then channel, then curve id. Each
        /// call returns fresh entity instances.
        /// </summary>
        internal static IEnumerable<SortOrderEntity> DefaultSortOrder()
        {
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.RunNumber}
            };
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.Channel}
            };
            yield return new SortOrderEntity
            {
                Source = new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.CurveId}
            };
        }

        /// <summary>
        /// Lazy iterator for the default table columns, yielded in display order. Five general
        /// variables come first, then one column per user-defined variable, then the two
        /// inject-variable columns.
        /// </summary>
        private static IEnumerable<CurveSourceEntity> CreateDefaultColumns(
            IEvaluationItemDataProvider dataProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            InjectionTypeAndIndexAndSubInjectionEntity variableInjectionEntity)
        {
            // With a single channel the first column shows the flow cell; otherwise it shows the
            // channel.
            yield return new GeneralVariableSourceEntity
            {
                VariableType = dataProvider.SingleRunAndChannelChecker.IsSingleChannel
                    ? GeneralVariableTypeDal.FlowCell
                    : GeneralVariableTypeDal.Channel
            };
            yield return new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.CycleId};
            yield return new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.RunNumber};
            yield return new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.CurveId};
            yield return new GeneralVariableSourceEntity {VariableType = GeneralVariableTypeDal.AnalysisStepName};
            // User-defined variable columns are derived from a list snapshot of the currently
            // included curves. If that yields nothing, no columns are added between the general
            // and inject columns.
            foreach (var variableEntity in UserDefinedColumnsEntityCreator.SourceEntitiesForUserDefinedVariables(
                dataProvider.CurveProvider.IncludedCurves.ToList(), injectionAssignmentsProvider))
                yield return variableEntity;
            // The switch has only a default branch, so every injection type yields both the
            // ContactTime and the DissociationTime column.
            switch (variableInjectionEntity.InjectionType)
            {
                default:
                    // Each column gets its own InjectionTypeAndIndexEntity from CreateEntity
                    // instead of sharing one object.
                    yield return new InjectVariableSourceEntity
                    {
                        Inject = CreateEntity(variableInjectionEntity),
                        InjectVariable = InjectVariableTypeDal.ContactTime
                    };
                    yield return new InjectVariableSourceEntity
                    {
                        Inject = CreateEntity(variableInjectionEntity),
                        InjectVariable = InjectVariableTypeDal.DissociationTime
                    };
                    break;
            }
        }

        /// <summary>
        /// Copies the injection type and index but not NamedSubInjection, since an inject-variable
        /// column refers to an injection only by type and index.
        /// </summary>
        private static InjectionTypeAndIndexEntity CreateEntity(InjectionTypeAndIndexAndSubInjectionEntity injectionEntity)
        {
            return new InjectionTypeAndIndexEntity
            {
                InjectionType = injectionEntity.InjectionType,
                Index = injectionEntity.Index
            };
        }

        private static GroupingEntity CreateDefaultGroupingEntity(
            IUserDefinedVariableProvider userDefinedVariableProvider)
        {
            // The two injection grouping types are passed in this order, variable injection before
            // response injection, to the grouping model's default factory.
            var groupingTypes = new List<InjectionGroupingType>
            {
                InjectionGroupingType.VariableInjection,
                InjectionGroupingType.ResponseInjection
            };
            return GroupingModel.CreateDefaultEntity(userDefinedVariableProvider, groupingTypes);
        }
    }
}
