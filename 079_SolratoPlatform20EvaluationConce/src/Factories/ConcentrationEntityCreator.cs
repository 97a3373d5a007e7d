/*
 * Builds the default stored configuration for a concentration evaluation. Create is the entry
 * point. It reads the default variable injection from the injection assignments and converts it
 * into DAL enum values. It then combines that with default GUI, marker, curve filter, grouping,
 * chart, thumbnail and sensorgram entities and with fixed calibration choices. The column sort
 * order depends on whether the data provider reports a single channel. DefaultSortOrder and
 * CreateDefaultColumns are public lazy iterators, so callers can also use them on their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories
{
    public static partial class ConcentrationEntityCreator
    {
        /// <summary>
        /// Builds the whole entity in one object initializer. Here dataProvider is used only for
        /// the single-channel check behind the sort order. injectionAssignmentsProvider is read
        /// twice: once for the default injection and once for the curve filter.
        /// </summary>
        public static ConcentrationEntity Create(
            IEvaluationItemDataProvider dataProvider,
            ICurveFilterDataProvider curveFilterDataProvider, 
            IUserDefinedVariableProvider userDefinedVariableProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // SubInjectionsSeparated is read once. Its DefaultVariableInjection supplies the
            // injection type, index and named sub-injection used below. Each enum value is
            // converted into its DAL enum type through EnumConverter.MapByName.
            var varaibleInjections = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated;

            // Besides the parts built from the providers, three choices are fixed here: a
            // four-parameter calibration expression, relative response as the measured value and
            // the preceding calibration curve type.
            return new ConcentrationEntity
            {
                GuiState = ConcentrationGuiStateModel.CreateDefaultEntity(),
                MarkerAssignments = MarkerAssignmentsModel.CreateDefaultEntity(),

                VariableAndResponseInjections =
                    new VariableAndResponseInjectionsEntity
                    {
                        VariableInjection =
                            new InjectionTypeAndIndexAndSubInjectionEntity
                            {
                                InjectionType =
                                    EnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity
                                        .EvaluationCommon.Enums.InjectionTypeDal>(
                                        varaibleInjections.DefaultVariableInjection.InjectionType),
                                Index = varaibleInjections.DefaultVariableInjection.Index,
                                NamedSubInjection =
                                    EnumConverter
                                        .MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon
                                            .Enums.NamedSubInjectionTypeDal>(
                                            varaibleInjections.DefaultVariableInjection.NamedSubInjection)
                            },
                        ResponseInjection =
                            new InjectionTypeAndIndexAndSubInjectionEntity
                            {
                                InjectionType =
                                    EnumConverter.MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity
                                        .EvaluationCommon.Enums.InjectionTypeDal>(
                                        varaibleInjections.DefaultVariableInjection.InjectionType),
                                Index = varaibleInjections.DefaultVariableInjection.Index,
                                NamedSubInjection =
                                    EnumConverter
                                        .MapByName<DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon
                                            .Enums.NamedSubInjectionTypeDal>(
                                            varaibleInjections.DefaultVariableInjection.NamedSubInjection)
                            }
                    },
                CurveFilterEntity = CreateCurveFilterEntity(curveFilterDataProvider, injectionAssignmentsProvider),
                GroupingEntity = CreateGroupingEntity(userDefinedVariableProvider),
                CalibrationExpressionType = CalibrationExpressionTypeDal.FourParameter,
                CalibrationChartSettings = CreateDefaultChartSettings(),
                ControlSampleChartSettings = CreateDefaultChartSettings(),
                SampleChartSettings = CreateDefaultChartSettings(),
                MeasuredValueType = MeasuredValueTypeDal.RelativeResponse,
                CalibrationCurveType = CalibrationCurveTypeDal.Preceding,
                Columns = CreateColumnsEntity(dataProvider),
                ThumbnailSettings = ThumbnailSettingsModel.CreateDefaultEntity(),
                SensorgramChart = SensorgramChartModel.CreateDefaultEntity()
            };
        }

        /// <summary>
        /// Each call creates a new outer entity, so the calibration, control sample and sample
        /// chart settings do not share one ConcentrationChartEntity. No data label source is
        /// selected by default.
        /// </summary>
        private static ConcentrationChartEntity CreateDefaultChartSettings()
        {
            return new ConcentrationChartEntity
            {
                Settings = ChartSettingsModel.CreateDefaultEntity(),
                Caption = ChartCaptionModel.CreateDefaultEntity(true),
                SelectedDataLabelSource = null
            };
        }

        private static ColumnsEntity CreateColumnsEntity(IEvaluationItemDataProvider dataProvider)
        {
            // ToList runs the lazy DefaultSortOrder iterator once, so the stored entity holds a
            // fixed list of four entries. The flag is the negation of IsSingleChannel.
            // Multi-channel data therefore sorts Cycle, Channel, Run, FlowCell, and single-channel
            // data sorts Cycle, FlowCell, Run, Channel. The column list itself is left null.
            return new ColumnsEntity
            {
                SortOrder = DefaultSortOrder(!dataProvider.SingleRunAndChannelChecker.IsSingleChannel).ToList(),
                Columns = null
            };
        }

        /// <summary>
        /// Cycle always sorts first, then Run. The flag only decides whether Channel comes before
        /// Run and FlowCell after it, or the reverse. With the flag set the order is Cycle, Channel,
        /// Run, FlowCell; with it clear it is Cycle, FlowCell, Run, Channel.
        /// </summary>
        public static IEnumerable<SortOrderEntity> DefaultSortOrder(bool useChannelForCalculateInside)
        {
            yield return new SortOrderEntity { Source = new GeneralVariableSourceEntity{VariableType = GeneralVariableTypeDal.CycleId}};
            // The same flag is tested twice so that Channel and FlowCell swap places around
            // RunNumber. Each call yields exactly four entries.
            if (useChannelForCalculateInside)
            {
                yield return new SortOrderEntity { Source = new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.Channel } };
            }
            else
            {
                yield return new SortOrderEntity { Source = new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.FlowCell } };
            }
            yield return new SortOrderEntity { Source = new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.RunNumber } };
            if (useChannelForCalculateInside)
            {
                yield return new SortOrderEntity { Source = new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.FlowCell } };
            }
            else
            {
                yield return new SortOrderEntity { Source = new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.Channel } };
            }
        }

        /// <summary>
        /// The result is lazy, so the included curves are scanned only when the sequence is
        /// enumerated, and again on each enumeration. A null injection model drops both
        /// injection columns: solution and dilution.
        /// </summary>
        public static IEnumerable<CurveSourceEntity> CreateDefaultColumns(
            IEvaluationItemDataProvider dataProvider,
            InjectionTypeAndIndexModel injectionTypeAndIndexModel)
        {
            // CycleId is added only when IsSingleRun is false. Every later identifying column is
            // always present.
            if (!dataProvider.SingleRunAndChannelChecker.IsSingleRun)
            {
                yield return new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.CycleId };
            }

            // Worked case: non-single-run, multi-channel data, with an injection model and at
            // least one diluted injection, yields ten columns: CycleId, RunNumber, Channel,
            // CurveId, CalibrationCurve, Solution, Dilution, MeasuredConcentration,
            // MeasuredResponse, CalculatedConcentration. Single-run data with no injection model
            // yields seven.
            yield return new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.RunNumber };
            // Single-channel data shows FlowCell in place of Channel, because one channel is
            // constant across all rows.
            yield return new GeneralVariableSourceEntity
            {
                VariableType = dataProvider.SingleRunAndChannelChecker.IsSingleChannel
                    ? GeneralVariableTypeDal.FlowCell
                    : GeneralVariableTypeDal.Channel
            };
            yield return new GeneralVariableSourceEntity { VariableType = GeneralVariableTypeDal.CurveId };

            // The calibration-curve column sits between the identifying columns and the optional
            // injection columns.
            yield return new ConcentrationColumnSourceEntity { ColumnType = ConcentrationColumnTypeDal.CalibrationCurve };

            var hasInjection = injectionTypeAndIndexModel != null;
            if (hasInjection)
            {
                // The Solution column points at the Entity of the given injection model.
                yield return new InjectVariableSourceEntity
                {
                    Inject = injectionTypeAndIndexModel.Entity,
                    InjectVariable = InjectVariableTypeDal.Solution
                };
            }
            if (hasInjection)
            {
                // Dilution is shown only if at least one injection of at least one included curve
                // has a Dilution value. Any stops at the first match. With no included curves, the
                // column is left out.
                if (dataProvider.CurveProvider.IncludedCurves.SelectMany(c => c.InjectionModels)
                    .Any(inj => inj.Dilution.HasValue))
                {
                    yield return new InjectVariableSourceEntity
                    {
                        Inject = injectionTypeAndIndexModel.Entity,
                        InjectVariable = InjectVariableTypeDal.Dilution
                    };
                }
            }

            // The last three columns are yielded unconditionally, so every result ends with
            // MeasuredConcentration, MeasuredResponse and CalculatedConcentration, in that order.
            yield return new ConcentrationColumnSourceEntity { ColumnType = ConcentrationColumnTypeDal.MeasuredConcentration };

            
            yield return new ConcentrationColumnSourceEntity { ColumnType = ConcentrationColumnTypeDal.MeasuredResponse };
            yield return new ConcentrationColumnSourceEntity { ColumnType = ConcentrationColumnTypeDal.CalculatedConcentration };
        }

        private static GroupingEntity CreateGroupingEntity(IUserDefinedVariableProvider userDefinedVariableProvider)
        {
            // Only variable and response injections are offered as injection-based grouping
            // choices.
            var supportedChoiceTypes = new List<InjectionGroupingType>
            {
                InjectionGroupingType.VariableInjection, InjectionGroupingType.ResponseInjection
            };
            var groupingEntity = GroupingModel.CreateDefaultEntity(userDefinedVariableProvider, supportedChoiceTypes);
            // Single throws InvalidOperationException unless the default entity holds exactly one
            // all-curves choice. That choice is marked as included by default.
            groupingEntity.GroupingChoices
                .Single(g => g.GroupingChoiceType == GroupingChoiceType.AllCurvesGroupingChoice)
                .IsIncluded = true;
            return groupingEntity;
        }
    }
}
