/*
 * Builds a complete default kinetics/affinity evaluation settings entity from the current
 * injection assignments, curve filter data, run/channel layout and fit model templates.
 * CreateDefaultEntity first reads the joined sub-injection assignments, which then feed the
 * variable/response injection pair, the result table's concentration column and the on/off rate
 * defaults. It then assembles the entity from this class's curve filter and grouping factories
 * plus per-section factories, and last forces logarithmic x axes for the affinity chart and
 * thumbnail. The purpose decides the result table columns: kinetics gets the OneToOne block,
 * affinity the SteadyState block, and the combined purpose gets both in that order. The class
 * keeps no state, and each call builds a new entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using static Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.RmaxLigandDecay;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Creates an <see cref="KineticsEntity"/> settings module with default values.
    /// </summary>
    public static class KineticsAffinityEntityCreator
    {
        /// <summary>
        /// Creates the default entity.
        /// </summary>
        /// <param name="singleRunAndChannelChecker">The single run and channel checker.</param>
        /// <param name="curveFilterDataProvider">The curve filter data provider.</param>
        /// <param name="injectionAssignmentsProvider">The injection assignments provider.</param>
        /// <param name="fitModelCreator">The fit model creator.</param>
        /// <param name="kineticsAffinityPurpose">The kinetics / affinity purpose.</param>
        /// <param name="createForRmaxControl">true if it should be created for rmax control.</param>
        /// <returns></returns>
        public static KineticsEntity CreateDefaultEntity(ISingleRunAndChannelChecker singleRunAndChannelChecker, ICurveFilterDataProvider curveFilterDataProvider, InjectionAssignmentsProvider injectionAssignmentsProvider, FitModelCreator fitModelCreator, KineticsAffinityPurpose kineticsAffinityPurpose, bool createForRmaxControl)
        {
            // This one assignment model is reused for three things further down: the
            // variable/response injection pair, the concentration column at the end of the result
            // table, and the on/off rate defaults. Those parts therefore all start out pointing at
            // the same injections.
            SubInjectionAssignmentsModel defaultInjects = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsJoined;

            // The columns are built before the entity so they can be attached at the ResultTable
            // assignment below. IsSingleChannel only decides whether the table gets a ControlRmax
            // column or a FlowCell column.
            List<ResultColumnEntity> tableColumns = CreateDefaultResultTableColumns(fitModelCreator, kineticsAffinityPurpose, defaultInjects, singleRunAndChannelChecker.IsSingleChannel);

            // Each injection converts the business injection type to the DAL enum by name with
            // MapByName and copies the index unchanged. NamedSubInjection is set to None for both
            // the variable and the response injection.
            VariableAndResponseInjectionsEntity defaultVariableAndResponseInjectionEntity = new VariableAndResponseInjectionsEntity
                                                      {
                                                          VariableInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                                                                                  {
                                                                                      InjectionType = defaultInjects.DefaultVariableInjection.InjectionType.MapByName<InjectionTypeDal>(),
                                                                                      Index = defaultInjects.DefaultVariableInjection.Index,
                                                                                      NamedSubInjection = NamedSubInjectionTypeDal.None
                                                                                  },
                                                          ResponseInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                                                                                  {
                                                                                      InjectionType = defaultInjects.DefaultResponseInjection.InjectionType.MapByName<InjectionTypeDal>(),
                                                                                      Index = defaultInjects.DefaultResponseInjection.Index,
                                                                                      NamedSubInjection = NamedSubInjectionTypeDal.None
                                                                                  }
                                                      };

            // The samples caption is the only one created with true; the blocks, residuals,
            // reference and affinity captions all pass false. The curve filter receives
            // createForRmaxControl unchanged. SeriesList starts empty.
            KineticsEntity result = new KineticsEntity
                                        {
                                            GuiState = KineticsGuiStateModel.CreateDefaultEntity(),
                                            CurveFilter = CreateDefaultCurveFilterEntity(curveFilterDataProvider, injectionAssignmentsProvider, createForRmaxControl),
                                            Grouping = CreateDefaultGroupingEntity(),
                                            SamplesChartSettings = ChartSettingsModel.CreateDefaultEntity(),
                                            BlanksChartSettings = ChartSettingsModel.CreateDefaultEntity(),
                                            ResidualsChartSettings = ChartSettingsModel.CreateDefaultEntity(),
                                            ReferenceChartSettings = ChartSettingsModel.CreateDefaultEntity(),
                                            AffinityChartSettings = ChartSettingsModel.CreateDefaultEntity(),
                                            SamplesChartCaption = ChartCaptionModel.CreateDefaultEntity(true),
                                            BlanksChartCaption = ChartCaptionModel.CreateDefaultEntity(false),
                                            ResidualsChartCaption = ChartCaptionModel.CreateDefaultEntity(false),
                                            ReferenceChartCaption = ChartCaptionModel.CreateDefaultEntity(false),
                                            AffinityChartCaption = ChartCaptionModel.CreateDefaultEntity(false),
                                            SeriesList = new List<SeriesEntity>(),
                                            MarkerAssignments = MarkerAssignmentsModel.CreateDefaultEntity()
                                        };

            // ChosenColumns keeps the list exactly as CreateDefaultResultTableColumns built it, so
            // the column order comes from that method's order of Add calls.
            result.ResultTable = new ResultTableEntity
                                     {
                                         ChosenColumns = tableColumns
                                     };

            // The same purpose value drives the column set, the thumbnail type and this stored
            // default. It is converted to the DAL enum by name.
            result.DefaultPurpose = kineticsAffinityPurpose.MapByName<KineticsAffinityPurposeDal>();

            // DetermineThumbnailType maps Affinity to the affinity thumbnail and every other
            // purpose to the kinetics thumbnail.
            result.ThumbnailSettings = KineticsThumbnailSettingsModel.CreateDefaultKineticsThumbnailSettingsEntity(DetermineThumbnailType(kineticsAffinityPurpose));

            // With ShowRejected true and VisibleAcceptanceState set to All, the defaults leave no
            // acceptance state hidden.
            result.ShowRejected = true;

            result.VisibleAcceptanceState = VisibleAcceptanceStateDal.All;

            result.VariableAndResponseInjections = defaultVariableAndResponseInjectionEntity;
           
            result.AffinityRangeSettingsEntity = AffinityRangeAllSeriesSettingsModel.CreateDefaultEntity();

            result.ReportPointAdjustmentEntity = RmaxLigandDecayModel.CreateDefaultEntity();

            result.SampleChartRanges = SampleChartRangesModel.CreateDefaultEntity();

            // OnOffRateModel receives the same joined assignments as the injection pair, so its
            // defaults are derived from the same default injections.
            result.OnOffRateEntity = OnOffRateModel.CreateDefaultEntity(defaultInjects);

            result.RemoveRangesCurveSetEntity = RemoveRangesCurveSetModel.CreateDefaultEntity();

            // The sections from AffinityRangeSettingsEntity to here come from their own
            // parameterless factories, and this method does not change any of them afterwards.
            result.MachineLearningSettingsEntity = MachineLearningSettingsModel.CreateDefaultEntity();

            // Affinity is normally logarithmic
            result.AffinityChartSettings.IsXLogarithmic = true;
            // Both overrides must stay after the factory calls that create AffinityChartSettings
            // and ThumbnailSettings. Placed earlier, they would be overwritten, or they would
            // dereference a ThumbnailSettings that is not assigned yet.
            result.ThumbnailSettings.AffinityXLogAxisSettings.IsLogarithmicScale = true;

            return result;
        }

        /// <summary>
        /// Determines the type of the thumbnail.
        /// </summary>
        /// <param name="kineticsAffinityPurpose">The kinetics affinity purpose.</param>
        /// <returns></returns>
        private static ThumbnailTypeDal DetermineThumbnailType(KineticsAffinityPurpose kineticsAffinityPurpose)
        {
            // Only the pure Affinity purpose gets the affinity thumbnail; Kinetics and
            // KineticsAffinity both get the kinetics thumbnail.
            if (kineticsAffinityPurpose == KineticsAffinityPurpose.Affinity)
            {
                return ThumbnailTypeDal.Affinity;
            }
            else
            {
                // Any value other than Affinity ends up here, including KineticsAffinity.
                return ThumbnailTypeDal.Kinetics;
            }
        }

        /// <summary>
        /// Create the default result table columns.
        /// </summary>
        private static List<ResultColumnEntity> CreateDefaultResultTableColumns(FitModelCreator fitModelCreator, KineticsAffinityPurpose kineticsAffinityPurpose, SubInjectionAssignmentsModel defaultInjects, bool isSingleChannel)
        {
            // Example for KineticsAffinity on a multi-channel run: KineticsModelName,
            // KineticsChi2, the non-fixed OneToOne parameters, the OneToOne U-value,
            // AffinityModelName, AffinityChi2, the non-fixed SteadyState parameters, SeriesName,
            // FlowCell, and last the concentration column of the default variable injection.
            List<ResultColumnEntity> tableColumns = new List<ResultColumnEntity>();

            // For KineticsAffinity both blocks run, so the kinetics columns come first,
            // followed by the steady-state columns, then the shared columns. The column order in
            // the returned list is the order the table starts with.
            if (kineticsAffinityPurpose == KineticsAffinityPurpose.Kinetics ||
                kineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
            {
                // The kinetics block opens with the model name and chi2 quality columns before the
                // model parameters; the steady-state block mirrors this with its affinity variants.
                tableColumns.Add(new GeneralResultColumnEntity { ColumnType = GeneralColumnDal.KineticsModelName });
                tableColumns.Add(new QualityResultColumnEntity { ColumnType = QualityColumnDal.KineticsChi2 });
                // Appends the OneToOne parameter columns to the same list. Because the identifier
                // is OneToOne, a U-value column follows them.
                ColumnsFormodel(fitModelCreator, "OneToOne", tableColumns);
            }

            if (kineticsAffinityPurpose == KineticsAffinityPurpose.Affinity ||
                kineticsAffinityPurpose == KineticsAffinityPurpose.KineticsAffinity)
            {
                tableColumns.Add(new GeneralResultColumnEntity { ColumnType = GeneralColumnDal.AffinityModelName });
                tableColumns.Add(new QualityResultColumnEntity { ColumnType = QualityColumnDal.AffinityChi2 });
                // SteadyState gets parameter columns only and no U-value column, because
                // ColumnsFormodel adds that column only for OneToOne.
                ColumnsFormodel(fitModelCreator, "SteadyState", tableColumns);
            }

            // Every purpose reaches this point. The series name, the channel-layout column and the
            // concentration column are therefore always the last three columns.
            tableColumns.Add(new GeneralResultColumnEntity { ColumnType = GeneralColumnDal.SeriesName });
            // A single-channel run gets the control Rmax column; any other setup gets the flow-cell
            // column instead, never both.
            if (isSingleChannel)
            {
                tableColumns.Add(new GeneralResultColumnEntity { ColumnType = GeneralColumnDal.ControlRmax });
            }
            else
            {
                tableColumns.Add(new GeneralResultColumnEntity { ColumnType = GeneralColumnDal.FlowCell });
            }

            // The concentration column is bound to the default variable injection by type and
            // index. This is the same injection the entity stores as VariableInjection, but here
            // it is held as a separate InjectionTypeAndIndexEntity.
            tableColumns.Add(new InjectResultColumnEntity
                                 {
                                     InjectVariable = new InjectVariableSourceEntity
                                                          {
                                                              Inject = new InjectionTypeAndIndexEntity
                                                                           {
                                                                               InjectionType = defaultInjects.DefaultVariableInjection.InjectionType.MapByName<InjectionTypeDal>(),
                                                                               Index = defaultInjects.DefaultVariableInjection.Index
                                                                           },

                                                              InjectVariable = InjectVariableTypeDal.Concentration
                                                          }
                                 });
            // The list the caller receives is the one that was filled here. No sorting or
            // duplicate removal takes place.
            return tableColumns;
        }

        /// <summary>
        /// Fills tableColumns in place and returns nothing. It appends one column per non-fixed
        /// template parameter, in the template's item order, and then for OneToOne a U-value
        /// column.
        /// </summary>
        private static void ColumnsFormodel(FitModelCreator fitModelCreator, string defaultKineticsModelIdentifier, List<ResultColumnEntity> tableColumns)
        {
            // The fit settings are created with Serial grouping mode only so that the template's
            // parameter list and model name can be read. The entity's Name becomes ModelName on
            // every column added here, which ties those columns to this model.
            FitSettingsEntity kineticsEntity = fitModelCreator.CreateFitSettingsEntity(KineticGroupingMode.Serial, defaultKineticsModelIdentifier);

            //add columns for the selected parameters of the model
            foreach (TemplateParameterItemEntity itemEntity in kineticsEntity.TemplateParameters.Items.Where(p => p.Fit != ParameterFitDal.Fixed))
            {
                // Parameters whose Fit is Fixed get no column. For example, a template with three
                // parameters, one of them fixed, adds two columns.
                tableColumns.Add(new ParameterDefinitionColumnEntity { ModelName = kineticsEntity.Name, Parameter = itemEntity.Name });
            }

            // The comparison is ordinal and case-sensitive, so only the exact identifier OneToOne
            // adds a U-value column.
            if (string.Equals(defaultKineticsModelIdentifier, "OneToOne", StringComparison.Ordinal))
            {
                tableColumns.Add(new UValueColumnEntity { ModelName = kineticsEntity.Name });
            }
        }

        /// <summary>
        /// Create default curve filter
        /// </summary>
        /// <param name="curveFilterData">The curve filter data.</param>
        /// <param name="injectionAssignmentsProvider">The injection assignments provider.</param>
        /// <param name="createForRmaxControl">if true create for Rmax control</param>
        /// <returns></returns>
        public static CurveFilterEntity CreateDefaultCurveFilterEntity(ICurveFilterDataProvider curveFilterData, IInjectionAssignmentsProvider injectionAssignmentsProvider, bool createForRmaxControl)
        {
            if (curveFilterData == null)
            {
                // Only curveFilterData is checked here; the injection assignments provider is
                // handed on as given. Because CreateDefaultEntity goes through this method, a null
                // curve filter data provider makes it throw as well.
                throw new ArgumentNullException("curveFilterData");
            }

            // Rmax control selects immobilization steps; a normal evaluation selects analysis
            // steps. Exactly one step purpose is selected either way.
            IEnumerable<CurveFilterSectionItemEnumKeyEntity> purposeSelections = new[] { createForRmaxControl ? StepPurposeTypeDal.Immobilization : StepPurposeTypeDal.Analysis }.Select(n => new CurveFilterSectionItemEnumKeyEntity(n));

            // Rmax control also admits positive control curves in addition to sample curves; a
            // normal evaluation admits only sample curves.
            IEnumerable<CurveFilterSectionItemEnumKeyEntity> controlTypeSelections = (createForRmaxControl ? new[] { ControlTypeDal.None, ControlTypeDal.PositiveControl } : new[] { ControlTypeDal.None }).Select(n => new CurveFilterSectionItemEnumKeyEntity(n));

            // Both selections are lazy LINQ Select sequences. Every enumeration creates new
            // CurveFilterSectionItemEnumKeyEntity objects instead of reusing earlier ones.
            return CurveFilterModel.CreateDefaultEntity(curveFilterData, injectionAssignmentsProvider, purposeSelections, controlTypeSelections);
        }

        /// <summary>
        /// Create default grouping entity
        /// </summary>
        public static GroupingEntity CreateDefaultGroupingEntity()
        {
            // The order of the Add calls below is the order of GroupingChoices in the result. All
            // 18 choices are added unconditionally.
            GroupingEntity result = new GroupingEntity();

            // One variable is reused for every choice. Each choice is configured right after its
            // factory call and before it is added, so no setting carries over to the next choice.
            GroupingChoiceEntity currentChoice;

            // Of the first eight choices, run, temperature, curve type, flow cell and channel
            // start included. Analysis step purpose, analysis step name and cycle start excluded.
            currentChoice = RunGroupingChoiceModel.CreateDefaultEntity();
            currentChoice.IsIncluded = true;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = AnalysisStepPurposeGroupingChoiceModel.CreateDefaultEntity();
            // Setting IsIncluded explicitly replaces whatever the factory returned for this
            // choice.
            currentChoice.IsIncluded = false;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = AnalysisStepNameGroupingChoiceModel.CreateDefaultEntity();
            currentChoice.IsIncluded = false;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = TemperatureGroupingChoiceModel.CreateDefaultEntity();
            currentChoice.IsIncluded = true;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = CurveTypeGroupingChoiceModel.CreateDefaultEntity();
            currentChoice.IsIncluded = true;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = FlowCellGroupingChoiceModel.CreateDefaultEntity();
            currentChoice.IsIncluded = true;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = ChannelGroupingChoiceModel.CreateDefaultEntity();
            currentChoice.IsIncluded = true;
            result.GroupingChoices.Add(currentChoice);

            currentChoice = CycleGroupingChoiceModel.CreateDefaultEntity();
            // Cycle is the last choice whose IsIncluded is set in this method.
            currentChoice.IsIncluded = false;
            result.GroupingChoices.Add(currentChoice);

            // The injection-based choices from here on are created with true and response-injection grouping,
            // and their included state is left as their own factory sets it.
            currentChoice = LigandGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = SolutionGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = MixSolutionGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = MixFractionGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = AbaFlankingSolutionGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = AbaPreAnalyteContactTimeGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = FlowRateGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = SolutionAGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = SolutionBGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            currentChoice = ConcentrationBGroupingChoiceModel.CreateDefaultEntity(true, InjectionGroupingType.ResponseInjection);
            result.GroupingChoices.Add(currentChoice);

            // The returned entity holds the eight general choices first, followed by the ten
            // injection-based choices in the order listed above.
            return result;
        }
    }
}
