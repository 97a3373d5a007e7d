/*
 * Builds the default persisted state of an epitope binning evaluation as an EpitopeBinningEntity.
 * Create fills every section of the entity in one object initializer. Most sections come from
 * their models' CreateDefaultEntity methods, and the heat map, table columns, curve subtraction
 * blank and grouping sections come from the helpers here. The channel checker decides the default
 * table sort order, and the injection assignments provider supplies the default blank injection
 * and feeds the curve filter section. The boolean flag decides whether immobilized ligand grouping
 * starts included, and table column definitions are left null for a caller to fill in.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.BinChart;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveSubtraction;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Sensorgram;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Factories
{
    /// <summary>
    /// Epitope binning entity creator.
    /// </summary>
    public static partial class EpitopeBinningEntityCreator
    {
        /// <summary>
        /// Creates a new <see cref="EpitopeBinningEntity"/>
        /// </summary>
        /// <param name="singleRunAndChannelChecker">Object used to determine if data represents single channel and/or single run data.</param>
        /// <param name="curveFilterDataProvider">Provides information needed to create the filter entity.</param>
        /// <param name="injectionAssignmentsProvider">Provides design information of Antibody/Antigen injections.</param>
        /// <param name="epitopeBinningAssignableInjectionsEntity">Assignable Injections Entity</param>
        /// <param name="isImmobilizedLigandGroupingChoiceIncluded">Indicates if immobilized ligand grouping should be used by default.</param>
        /// <returns>Created <see cref="EpitopeBinningEntity"/>.</returns>
        public static EpitopeBinningEntity Create(ISingleRunAndChannelChecker singleRunAndChannelChecker,
            EvaluationManagement.CurveFilter.Models.ICurveFilterDataProvider curveFilterDataProvider,
            EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider,
            EpitopeBinningAssignableInjectionsEntity epitopeBinningAssignableInjectionsEntity,
            bool isImmobilizedLigandGroupingChoiceIncluded)
        {
            // No section depends on another, so the initializer order carries no meaning.
            // AssignableInjections takes the entity the caller passed in, while every other
            // section is made here or by a model's CreateDefaultEntity.
            EpitopeBinningEntity epitopeBinningEntity = new EpitopeBinningEntity
            {
                GuiState = EpitopeBinningGuiStateModel.CreateDefaultEntity(),
                MarkerAssignments = MarkerAssignmentsModel.CreateDefaultEntity(),
                CurveFilterEntity = CreateCurveFilterEntity(curveFilterDataProvider, injectionAssignmentsProvider),
                GroupingEntity = CreateDefaultGroupingEntity(isImmobilizedLigandGroupingChoiceIncluded),
                GroupingMode = EpitopeBinningCurveGroupingModeDal.Default,
                EpitopeBinningCurveSubtractionEntity = EpitopeBinningCurveSubtractionModel.CreateDefaultEntity(CreateBlankInjectionEntity(injectionAssignmentsProvider)),
                ThumbnailSettings = ThumbnailSettingsModel.CreateDefaultEntity(),
                EpitopeBinningSensorgramEntity = EpitopeBinningSensorgramModel.CreateDefaultEntity(),
                AssignableInjections = epitopeBinningAssignableInjectionsEntity,
                Columns = CreateColumnsEntity(singleRunAndChannelChecker),
                HeatMap = CreateDefaultHeatMapEntity(),
                BinChart = BinChartModel.CreateDefaultEntity(),
                BinSettings = EpitopeBinningBinSettingsEntity.CreateDefaultEntity()
            };
            return epitopeBinningEntity;
        }

        /// <summary>
        /// Default heat map settings: no filtering, sorted by bin, no toggling and no selection
        /// mirroring. The metadata source column starts as the empty column.
        /// </summary>
        private static EpitopeBinningHeatMapEntity CreateDefaultHeatMapEntity()
        {
            // The metadata source column gets an explicit entity with ColumnType None instead of
            // being left null, so code that reads SelectedMetadataSourceColumn.ColumnType on a
            // fresh entity finds a value.
            return new EpitopeBinningHeatMapEntity()
            {
                FilterSetting = EpitopeBinningHeatMapFilteringSetting.None,
                SortingSetting = EpitopeBinningHeatMapSortingSetting.GroupByBin,
                SelectionToggleSetting = EpitopeBinningHeatMapSelectionToggleSetting.NoToggle,
                SelectionMirroringSetting = EpitopeBinningHeatMapSelectionMirroringSetting.NoMirroring,
                SelectedMetadataSourceColumn = new EpitopeBinningHeatMapColumnSourceEntity()
                {
                    ColumnType = EpitopeBinningHeatMapMetadataTypeDal.None
                }
            };
        }

        /// <summary>
        /// The sort order depends only on the channel count: DefaultSortOrder receives the negated
        /// IsSingleChannel. For example, multi-channel data with IsSingleChannel false calls
        /// DefaultSortOrder(true).
        /// </summary>
        private static ColumnsEntity CreateColumnsEntity(ISingleRunAndChannelChecker singleRunAndChannelChecker)
        {
            // Columns stays null here; the default-values path in EpitopeBinningModelFactory later
            // assigns Columns.Columns from EpitopeBinningTableEntityCreator.CreateDefaultColumns.
            // ToList turns the sort order sequence into the stored list.
            var columnsEntity = new ColumnsEntity
            {
                SortOrder = EpitopeBinningTableEntityCreator.DefaultSortOrder(!singleRunAndChannelChecker.IsSingleChannel).ToList(),
                Columns = null
            };
            return columnsEntity;
        }

        /// <summary>
        /// The curve subtraction blank defaults to the default secondary antibody injection of the
        /// separated sub-injection assignments. Its injection type and named sub-injection are
        /// converted into their Dal enums with EnumConverter.MapByName, and its index is copied as
        /// it is.
        /// </summary>
        private static BlankInjectionEntity CreateBlankInjectionEntity(EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // Reading SubInjectionsSeparated once means all three fields below come from the same
            // assignments object.
            EpitopeBinningSubInjectionAssignmentsModel subInjectionAssignments = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated;
            return new BlankInjectionEntity()
            {
                BlankInjection = new InjectionTypeAndIndexAndSubInjectionEntity()
                {
                    InjectionType = EnumConverter.MapByName<InjectionTypeDal>(
                        subInjectionAssignments.DefaultSecondaryAntibodyInjection.TypeAndIndexAndSubInjection.InjectionType),
                    Index = subInjectionAssignments.DefaultSecondaryAntibodyInjection.TypeAndIndexAndSubInjection.Index,
                    NamedSubInjection = EnumConverter.MapByName<NamedSubInjectionTypeDal>(
                        subInjectionAssignments.DefaultSecondaryAntibodyInjection.TypeAndIndexAndSubInjection.NamedSubInjection)
                }
            };
        }

        /// <summary>
        /// Creates a new <see cref="GroupingEntity"/>.
        /// </summary>
        /// <param name="isImmobilizedLigandGroupingChoiceIncluded">Flag to determine if immobilized ligand grouping is included by default.</param>
        /// <returns>Created <see cref="GroupingEntity"/>.</returns>
        public static GroupingEntity CreateDefaultGroupingEntity(bool isImmobilizedLigandGroupingChoiceIncluded)
        {
            // Choices are appended in a fixed order. First come five general choices, then twelve
            // flow rate and contact time choices, then three solution choices, which makes twenty
            // appended in all.
            var groupingEntity = new GroupingEntity();
            var allCurvesGroupingChoiceEntity = AllCurvesGroupingChoiceModel.CreateDefaultEntity();
            // All-curves grouping is the only general choice switched off by default. Temperature,
            // curve type and flow cell are switched on no matter what the caller passes.
            allCurvesGroupingChoiceEntity.IsIncluded = false;
            groupingEntity.GroupingChoices.Add(allCurvesGroupingChoiceEntity);

            var temperatureGroupingChoiceEntity = TemperatureGroupingChoiceModel.CreateDefaultEntity();
            temperatureGroupingChoiceEntity.IsIncluded = true;
            groupingEntity.GroupingChoices.Add(temperatureGroupingChoiceEntity);

            var curveTypeGroupingChoiceEntity = CurveTypeGroupingChoiceModel.CreateDefaultEntity();
            curveTypeGroupingChoiceEntity.IsIncluded = true;
            groupingEntity.GroupingChoices.Add(curveTypeGroupingChoiceEntity);

            var flowCellGroupingChoiceEntity = FlowCellGroupingChoiceModel.CreateDefaultEntity();
            flowCellGroupingChoiceEntity.IsIncluded = true;
            groupingEntity.GroupingChoices.Add(flowCellGroupingChoiceEntity);

            var immobilizedLigandGroupingChoiceEntity = ImmobilizedLigandGroupingChoiceModel.CreateDefaultEntity();
            // This is the only general choice that follows the caller's flag. Passing false, for
            // example, still adds immobilized ligand grouping to the list but leaves it not
            // included.
            immobilizedLigandGroupingChoiceEntity.IsIncluded = isImmobilizedLigandGroupingChoiceIncluded;
            groupingEntity.GroupingChoices.Add(immobilizedLigandGroupingChoiceEntity);

            // Injection-level choices come after the general ones, with the antibody helper first.
            // Their positions in GroupingChoices therefore follow this call order.
            CreateAntibodyInjectionGroupingEntities(groupingEntity);
            CreateAntigenInjectionGroupingEntities(groupingEntity);

            return groupingEntity;
        }

        /// <summary>
        /// Adds flow rate, contact time, contact time A and contact time B choices for primary
        /// antibody, secondary antibody and antigen injections alike. That gives 3 × 4 = 12
        /// entries, grouped by injection type.
        /// </summary>
        private static void CreateAntibodyInjectionGroupingEntities(GroupingEntity entity)
        {
            var injectionGroupingTypes = new List<InjectionGroupingType>
            {
                InjectionGroupingType.PrimaryAntibodyInjection,
                InjectionGroupingType.SecondaryAntibodyInjection,
                InjectionGroupingType.AntigenInjection
            };

            // Iteration follows the list order. All four choices for the primary antibody come
            // before those for the secondary antibody, which come before the antigen's.
            foreach (var injectionGroupingType in injectionGroupingTypes)
            {
                // Every choice model here gets the same true argument together with the current
                // injection grouping type.
                var flowRateVariableEntity = FlowRateGroupingChoiceModel.CreateDefaultEntity(true, injectionGroupingType);
                entity.GroupingChoices.Add(flowRateVariableEntity);

                var contactTimeGroupingChoiceEntity = ContactTimeGroupingChoiceModel.CreateDefaultEntity(true, injectionGroupingType);
                entity.GroupingChoices.Add(contactTimeGroupingChoiceEntity);

                var contactTimeAGroupingChoiceEntity = ContactTimeAGroupingChoiceModel.CreateDefaultEntity(true, injectionGroupingType);
                entity.GroupingChoices.Add(contactTimeAGroupingChoiceEntity);

                var contactTimeBGroupingChoiceEntity = ContactTimeBGroupingChoiceModel.CreateDefaultEntity(true, injectionGroupingType);
                entity.GroupingChoices.Add(contactTimeBGroupingChoiceEntity);
            }
        }

        /// <summary>
        /// Solution choices are created only for antigen injections. Solution, solution A and
        /// solution B are each appended once with the antigen grouping type, after the twelve
        /// choices from the antibody helper.
        /// </summary>
        private static void CreateAntigenInjectionGroupingEntities(GroupingEntity entity)
        {
            var antigenInjectionGroupingType = InjectionGroupingType.AntigenInjection;

            var solutionGroupingChoiceEntity = SolutionGroupingChoiceModel.CreateDefaultEntity(true, antigenInjectionGroupingType);
            entity.GroupingChoices.Add(solutionGroupingChoiceEntity);

            var solutionAGroupingChoiceEntity = SolutionAGroupingChoiceModel.CreateDefaultEntity(true, antigenInjectionGroupingType);
            entity.GroupingChoices.Add(solutionAGroupingChoiceEntity);

            var solutionBGroupingChoiceEntity = SolutionBGroupingChoiceModel.CreateDefaultEntity(true, antigenInjectionGroupingType);
            entity.GroupingChoices.Add(solutionBGroupingChoiceEntity);
        }
    }
}
