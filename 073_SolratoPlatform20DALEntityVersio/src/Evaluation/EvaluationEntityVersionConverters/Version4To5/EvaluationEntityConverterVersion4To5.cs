// ReSharper disable UnusedVariable
// ReSharper disable ArrangeMethodOrOperatorBody

using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurveSubtraction;
using EvalEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using Enum = System.Enum;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version4To5
{
    // ReSharper disable once UnusedMember.Global
    public class EvaluationEntityConverterVersion4To5
    {
        /// <summary>
        /// Created once in the constructor and then only read. Every call to Convert reuses it, so
        /// the map set is built and checked once for each converter instance, not once for each
        /// conversion.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Registers a map for each version 4 entity type that can occur in the version 4
        /// evaluation graph, pairing it with its version 5 counterpart. Most maps copy members by
        /// matching names. The few that differ set new version 5 members, rename values or convert
        /// enums. The constructor then validates the whole set and builds the mapper, so a
        /// configuration mistake throws here rather than during a later Convert call.
        /// </summary>
        public EvaluationEntityConverterVersion4To5()
        {
            // All maps live in this single configuration lambda. A map for a nested type must be
            // registered here as well, otherwise a parent that holds that type cannot be mapped.
            MapperConfiguration config = new MapperConfiguration(cfg =>
            {
                // With this setting, a null collection in the version 4 data stays null in version
                // 5 instead of becoming an empty collection. Version 5 code reading converted data
                // must therefore handle null lists.
                cfg.AllowNullCollections = true;
                // A null source member is written as null on the destination instead of being
                // replaced by a newly created default object.
                cfg.AllowNullDestinationValues = true;
                // ReSharper disable IdentifierTypo
                //  -------------------------------------
                // --             EvalEntity            --
                //  -------------------------------------
                cfg.CreateMap<EvaluationEntityRoot, EvalEntity.EvaluationEntityRoot>();

                // Include makes mapping polymorphic. An item held through an ItemEntityBase
                // reference is mapped with the map of its runtime type, for example a
                // KineticsEntity becomes a version 5 KineticsEntity rather than the base type.
                // Each included pair still needs its own CreateMap; those are registered further
                // down.
                cfg.CreateMap<ItemEntityBase, EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, EvalEntity.EvaluationEntity>()
                    .Include<KineticsEntity, EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, EvalEntity.Sensorgram.SensorgramEntity>();

                // Target of the ItemEntityBase include above; without it the include has no map to
                // dispatch to.
                cfg.CreateMap<EvaluationEntity, EvalEntity.EvaluationEntity>();

                // Blank subtraction settings from the common evaluation area map member by member.
                // A renamed or added member on either side would need an explicit ForMember, or
                // validation fails in the constructor.
                cfg.CreateMap<BlankDefinitionTypeKeyEntity, EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
                cfg.CreateMap<BlankSubtractionSettingsEntity, EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

                // Chart caption, chart settings and colour choice objects are copied by matching
                // member names.
                cfg.CreateMap<ChartCaptionEntity, EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();

                cfg.CreateMap<ChartSettingsEntity, EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();

                cfg.CreateMap<ColorByChoiceEntity, EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

                // Filter, section and item maps form the nested filter tree. Each level needs its
                // own map so the collections inside it can be mapped element by element.
                cfg.CreateMap<CurveFilterEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
                cfg.CreateMap<CurveFilterSectionEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();

                // Concentration key value pairs used by the concentrations filter key are copied
                // by name.
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();

                // Items hold a key through the polymorphic key base type mapped just below.
                cfg.CreateMap<CurveFilterSectionItemEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();

                // Key kinds are dispatched by runtime type. IsMissingInjection is a version 5
                // member with no version 4 source, so it is set to false explicitly. Included
                // derived maps inherit this base member setting, so each of the five key kinds
                // comes out with IsMissingInjection false.
                cfg.CreateMap<CurveFilterSectionItemKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                    .Include<CurveFilterSectionItemConcentrationsKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                    .Include<CurveFilterSectionItemFloatKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                    .Include<CurveFilterSectionItemIntegerKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                    .Include<CurveFilterSectionItemStringKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                    .Include<CurveFilterSectionItemEnumKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                    .ForMember(dest => dest.IsMissingInjection, opts => opts.MapFrom(src => false));

                // Concrete key maps named by the include list above. Four of them copy by name.
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
                // For the enum key, Value is typed as a general Enum, so a name based copy cannot
                // pick the right version 5 enum. ConvertToTargetEnum selects the target enum from
                // the runtime type of the value and throws for an enum it does not know, which
                // stops the whole conversion.
                cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                    .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

                // The version 5 group is created through its constructor from GroupKey and
                // LongGroupKey. AutoMapper then fills the remaining members by name on the
                // instance it returns.
                cfg.CreateMap<CurveGroupEntity, EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));

                // The include chain continues in the InjectionGroupingChoiceEntity map below, so a
                // user-defined variable choice held as a GroupingChoiceEntity still maps to its
                // most derived version 5 type.
                cfg.CreateMap<GroupingChoiceEntity, EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                    .Include<InjectionGroupingChoiceEntity, EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();

                // Grouping holds its choices through GroupingChoiceEntity, so each choice reaches
                // the polymorphic chain registered above.
                cfg.CreateMap<GroupingEntity, EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();

                // Second link of the choice include chain. A user defined variable choice reached
                // through either base type resolves to this derived map.
                cfg.CreateMap<InjectionGroupingChoiceEntity, EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                    .Include<UserDefinedVariableGroupingChoiceEntity, EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

                // Thumbnail axis, log axis and thumbnail settings are copied by matching member
                // names.
                cfg.CreateMap<ThumbnailAxisSettingsEntity, EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();

                cfg.CreateMap<ThumbnailLogAxisSettingsEntity, EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();

                cfg.CreateMap<ThumbnailSettingsEntity, EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();

                // Concrete map at the end of the grouping choice include chain.
                cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

                // Injection identifiers with and without a sub index are separate types, so each
                // needs its own map.
                cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                cfg.CreateMap<InjectionTypeAndIndexEntity, EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();

                // Pairs of variable and response injections copied by name.
                cfg.CreateMap<VariableAndResponseInjectionsEntity, EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

                // Export entries are mapped polymorphically. The item base type's map below
                // (EvaluationExportEvaluationItemBaseEntity) includes the three evaluation item
                // export kinds in turn.
                cfg.CreateMap<EvaluationExportBaseEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                    .Include<EvaluationExportEvaluationItemBaseEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportPropertiesEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                    .Include<EvaluationExportReportPointTableEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                    .Include<EvaluationExportSolventCorrectionEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                // Container of export entries. Its entries go through the polymorphic export base
                // map above.
                cfg.CreateMap<EvaluationExportEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
                // Middle level of the export hierarchy. An entry held as the export base type and
                // created as a kinetics, plot or sensorgram export first reaches this map through
                // the base map's include, then its concrete map through this one.
                cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportKineticsAffinityEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                    .Include<EvaluationExportPlotEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                    .Include<EvaluationExportSensorgramEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                // Concrete export maps referenced by the two include lists. Each one copies by
                // name.
                cfg.CreateMap<EvaluationExportKineticsAffinityEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
                cfg.CreateMap<EvaluationExportPlotEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
                cfg.CreateMap<EvaluationExportPropertiesEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
                cfg.CreateMap<EvaluationExportReportPointTableEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
                cfg.CreateMap<EvaluationExportSensorgramEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                // Group selection of the export settings, copied by name.
                cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
                cfg.CreateMap<EvaluationExportSolventCorrectionEntity, EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                // Template messages are copied unchanged.
                cfg.CreateMap<EvaluationTemplateMessageEntity, EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

                // Marker assignments and marker definitions, each as a single item and as a
                // collection holder. Every level needs its map.
                cfg.CreateMap<MarkerAssignmentEntity, EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
                cfg.CreateMap<MarkerAssignmentsEntity, EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();
                cfg.CreateMap<MarkerDefinitionEntity, EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
                cfg.CreateMap<MarkerDefinitionsEntity, EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

                // AfterMap runs after all members are copied, so target already carries the
                // version 5 InjectionType and Name when the solvent correction rename looks at
                // them.
                cfg.CreateMap<ReportPointDefinitionEntity, EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>()
                    .AfterMap((source, target) =>
                    {
                        SolventCorrectionNameMap(target);
                    });

                // Sensorgram chart and its settings copied by name.
                cfg.CreateMap<SensorgramChartEntity, EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
                cfg.CreateMap<SensorgramChartSettingsEntity, EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

                // Adjustment details are dispatched to the injection or report point detail map by
                // runtime type.
                cfg.CreateMap<AdjustmentDetailEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailEntity>()
                    .Include<InjectionDetailEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity>()
                    .Include<ReportPointDetailEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity>();

                // Adjustment, adjustment collection, the two concrete detail maps and the report
                // point key all copy by name.
                cfg.CreateMap<AdjustmentEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentEntity>();
                cfg.CreateMap<AdjustmentsEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentsEntity>();
                cfg.CreateMap<InjectionDetailEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity>();
                cfg.CreateMap<ReportPointDetailEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity>();
                cfg.CreateMap<ReportPointKeyEntity, EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity>();
                
                // Report point display choice and its collection copied by name.
                cfg.CreateMap<ShowReportPointChoiceEntity, EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                cfg.CreateMap<ShowReportPointChoicesEntity, EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
                
                // Solvent correction curve and solvent correction data copied by name.
                cfg.CreateMap<SolventCorrectionCurveEntity, EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
                cfg.CreateMap<SolventCorrectionEntity, EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

                // Table columns and sort order copied by name.
                cfg.CreateMap<ColumnsEntity, EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
                cfg.CreateMap<SortOrderEntity, EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

                // One polymorphic root covers curve sources from the common table area and also
                // from the Plot and Sensorgram areas. A source of any of these eight kinds, held
                // through the base type anywhere in the graph, keeps its concrete type. A new
                // source kind needs an Include line here as well as its own map.
                cfg.CreateMap<CurveSourceEntity, EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                    .Include<GeneralVariableSourceEntity, EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                    .Include<InjectVariableSourceEntity, EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                    .Include<ReportPointSourceEntity, EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                    .Include<UserDefinedVariableSourceEntity, EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                    .Include<BoundaryValuesSourceEntity, EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                    .Include<CurrentXValueSourceEntity, EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                    .Include<FormulaPointSourceEntity, EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                    .Include<SubtractedCurvesPointSourceEntity, EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

                // Concrete table source maps named in the include list above. The Plot and
                // Sensorgram source maps follow in their own sections.
                cfg.CreateMap<GeneralVariableSourceEntity, EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
                cfg.CreateMap<InjectVariableSourceEntity, EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
                cfg.CreateMap<ReportPointSourceEntity, EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
                cfg.CreateMap<UserDefinedVariableSourceEntity, EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

                // Variable editing entities, including steps, injection edits, chip spots and user
                // defined variable columns, copy member by member.
                cfg.CreateMap<ColumnDescriptionEntity, EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
                cfg.CreateMap<EditedConcentrationUnitEntity, EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
                cfg.CreateMap<EditedStepEntity, EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
                cfg.CreateMap<EvaluationPropertiesChipSpotEntity, EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
                cfg.CreateMap<InjectionDataEditEntity, EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
                cfg.CreateMap<InjectionEditEntity, EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
                cfg.CreateMap<StepEntity, EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
                cfg.CreateMap<VariableEditEntity, EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
                cfg.CreateMap<UserDefinedVariableColumnEntity, EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

                // Blank subtraction settings specific to kinetics and affinity, separate from the
                // common blank subtraction types mapped earlier.
                cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

                // Fit data. The version 5 MissingParameters member is not filled from version 4
                // data and keeps whatever value the version 5 type gives it on construction; the
                // Ignore also keeps validation from failing on that unmatched member.
                cfg.CreateMap<FitEntity, EvalEntity.KineticsAffinity.FitModels.FitEntity>();
                cfg.CreateMap<FitResultsEntity, EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>().ForMember(dest => dest.MissingParameters, opts => opts.Ignore());
                cfg.CreateMap<FitSettingsEntity, EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();

                // Parameter maps for fitted, report and template parameters, their keys, fit
                // options and collections, all copied by name.
                cfg.CreateMap<FittedParameterItemEntity, EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
                cfg.CreateMap<ParameterFitOptionsEntity, EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
                cfg.CreateMap<ParameterKeyEntity, EvalEntity.KineticsAffinity.Parameters.ParameterKeyEntity>();
                cfg.CreateMap<ReportParameterCollectionEntity, EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
                cfg.CreateMap<ReportParameterItemEntity, EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
                cfg.CreateMap<TemplateParameterCollectionEntity, EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
                cfg.CreateMap<TemplateParameterItemEntity, EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

                // Result table and its template. Columns are held through ResultColumnEntity,
                // which dispatches to the five concrete column kinds by runtime type.
                cfg.CreateMap<ResultTableEntity, EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();
                cfg.CreateMap<ResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                    .Include<GeneralResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                    .Include<InjectResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                    .Include<ParameterDefinitionColumnEntity, EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                    .Include<QualityResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                    .Include<UserDefinedVariableResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                // Concrete result column maps referenced by the include list, followed by the
                // table template and sort entries.
                cfg.CreateMap<GeneralResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
                cfg.CreateMap<InjectResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
                cfg.CreateMap<ParameterDefinitionColumnEntity, EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
                cfg.CreateMap<QualityResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                cfg.CreateMap<UserDefinedVariableResultColumnEntity, EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                cfg.CreateMap<ResultTableTemplate, EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
                cfg.CreateMap<SortEntryEntity, EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

                // Kinetics and affinity settings. Only ConstantRmax adds a value; the rest copy by
                // name.
                cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
                cfg.CreateMap<AffinityRangeEntity, EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
                // Every converted constant Rmax entry is marked as applied, whatever state it had
                // in version 4.
                cfg.CreateMap<ConstantRmaxEntity, EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>()
                    .ForMember(dest => dest.IsApplied, opts => opts.MapFrom(src => true));
                cfg.CreateMap<KinCurveEntity, EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
                cfg.CreateMap<KineticsEntity, EvalEntity.KineticsAffinity.Settings.KineticsEntity>();
                cfg.CreateMap<KineticsGuiStateEntity, EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
                cfg.CreateMap<KineticsThumbnailSettingsEntity, EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
                cfg.CreateMap<OnOffRateEntity, EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
                cfg.CreateMap<RangeEntity, EvalEntity.KineticsAffinity.Settings.RangeEntity>();
                cfg.CreateMap<SampleChartRangesEntity, EvalEntity.KineticsAffinity.Settings.SampleChartRangesEntity>();
                cfg.CreateMap<SampleCurveCollectionEntity, EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
                cfg.CreateMap<SeriesEntity, EvalEntity.KineticsAffinity.Settings.SeriesEntity>();

                // Plot entities. Only BoundaryEntity needs custom handling, for its PercentHits
                // member.
                cfg.CreateMap<AxisSettingsEntity, EvalEntity.Plot.AxisSettingsEntity>();
                cfg.CreateMap<AxisSettingEntity, EvalEntity.Plot.AxisSettingEntity>();
                cfg.CreateMap<BoundariesEntity, EvalEntity.Plot.BoundariesEntity>();
                // PercentHits is derived from the version 4 value type and value, as traced in
                // MapPercentHitsValue.
                cfg.CreateMap<BoundaryEntity, EvalEntity.Plot.BoundaryEntity>()
                    .ForMember(dest => dest.PercentHits, opts => opts.MapFrom(src => MapPercentHitsValue(src)));
                cfg.CreateMap<InjectMetadataVariableEntity, EvalEntity.Plot.InjectMetadataVariableEntity>();
                cfg.CreateMap<PlotEntity, EvalEntity.Plot.PlotEntity>();
                cfg.CreateMap<PlotGuiStateEntity, EvalEntity.Plot.PlotGuiStateEntity>();
                cfg.CreateMap<VariableEntity, EvalEntity.Plot.VariableEntity>();

                // Plot specific curve sources. These are also reached through the
                // CurveSourceEntity include list.
                cfg.CreateMap<BoundaryValuesSourceEntity, EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
                cfg.CreateMap<CurrentXValueSourceEntity, EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
                cfg.CreateMap<FormulaPointSourceEntity, EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();

                // Ranking cut off copied by name.
                cfg.CreateMap<RankingEntity, EvalEntity.Plot.RankingCutOff.RankingEntity>();

                // Report point adjustment entities for control adjustment and blank subtraction
                // tables, rows and list items.
                cfg.CreateMap<AdjustedModelBaseEntity, EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
                cfg.CreateMap<AdjustmentForControlEntity, EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
                cfg.CreateMap<AdjustmentForControlTableEntity, EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
                cfg.CreateMap<AdjustmentForControlTableRowEntity, EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
                // The source type is written with its full namespace so that it names the
                // BlankSubtractionEntity of the version 4 Plot.ReportPointAdjustment namespace.
                cfg.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity, EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
                cfg.CreateMap<BlankSubtractionTableEntity, EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
                cfg.CreateMap<BlankSubtractionTableRowEntity, EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
                cfg.CreateMap<ListItemControlTypeEntity, EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
                cfg.CreateMap<ReportPointAdjustmentEntity, EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

                // Sensorgram item, chart tabs and GUI state. The sensorgram item is also reached
                // through the ItemEntityBase include.
                cfg.CreateMap<ChartTabEntity, EvalEntity.Sensorgram.ChartTabEntity>();
                cfg.CreateMap<SensorgramEntity, EvalEntity.Sensorgram.SensorgramEntity>();
                cfg.CreateMap<SensorgramGuiStateEntity, EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

                // Sensorgram subtracted curves source, also reached through the CurveSourceEntity
                // include.
                cfg.CreateMap<SubtractedCurvesPointSourceEntity, EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

                // Curve and cycle subtraction settings copied by name.
                cfg.CreateMap<CurveSubtractionEntity, EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();
                cfg.CreateMap<CycleSubtractionEntity, EvalEntity.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();
                // ReSharper restore IdentifierTypo
            });
            // Throws if any version 5 destination member has neither a matching source member nor
            // an explicit ForMember or Ignore, or if a nested type has no map. A member added to a
            // version 5 type therefore needs handling above before the converter can be
            // constructed at all.
            config.AssertConfigurationIsValid();
            // The mapper is built only after validation, so _mapper is never set from a
            // configuration that failed the check.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Used only for the enum key Value. The runtime type of src is tested against the four
        /// supported version 4 enums in turn. The matching value is unboxed through object and
        /// passed to EnumConverter.MapByNameFast with the version 5 enum of the same name as target
        /// type. Any other enum type raises ArgumentException, which aborts the mapping.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            if (src is FlowCellTypeDal)
                return EnumConverter.MapByNameFast<EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>((FlowCellTypeDal)(object)src);
            if (src is ControlTypeDal)
                return EnumConverter.MapByNameFast<EvalEntity.EvaluationCommon.Enums.ControlTypeDal>((ControlTypeDal)(object)src);
            if (src is SensorgramTypeDal)
                return EnumConverter.MapByNameFast<EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>((SensorgramTypeDal)(object)src);
            if (src is StepPurposeTypeDal)
                return EnumConverter.MapByNameFast<EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>((StepPurposeTypeDal)(object)src);
            throw new ArgumentException("not supported enum", nameof(src));
        }

        /// <summary>
        /// Runs only for solvent correction classic definitions, and Name must be non-null for
        /// those. The two checks run in this order on purpose. Tracing it: "Solvent level" becomes
        /// "Solvent baseline", and the second check no longer matches. "Solvent" fails the first
        /// check and becomes "Solvent level". In the reverse order, "Solvent" would be renamed
        /// twice and end as "Solvent baseline".
        /// </summary>
        private static void SolventCorrectionNameMap(EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity target)
        {
            if (target.InjectionType == EvalEntity.EvaluationCommon.Enums.InjectionTypeDal.SolventCorrectionClassic)
            {
                if (target.Name.Equals("Solvent level"))
                    target.Name = "Solvent baseline";
                if (target.Name.Equals("Solvent"))
                    target.Name = "Solvent level";
            }
        }

        /// <summary>
        /// When the boundary's value type is PercentWithoutBindingBehaviorMarkerAboveCutOff, its
        /// Value is cast to int; a fractional value such as 12.7 would give 12, because the cast
        /// drops the fraction. Every other value type gives the fixed value 10. For example, a
        /// boundary of any other type with Value 3.5 gets PercentHits 10.
        /// </summary>
        private static int MapPercentHitsValue(BoundaryEntity sourceBoundaryEntity)
        {
            return (sourceBoundaryEntity.ValueType == Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.BoundaryValueTypeDal.PercentWithoutBindingBehaviorMarkerAboveCutOff) 
                ? (int)sourceBoundaryEntity.Value 
                : 10;
        }

        /// <summary>
        /// Public entry point. It returns a new version 5 graph built by the mapper created in the
        /// constructor, mapped from the whole version 4 root.
        /// </summary>
        public EvalEntity.EvaluationEntityRoot Convert(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Maps the root type. Everything below it is reached through the nested and included maps
        /// registered in the constructor.
        /// </summary>
        private EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }
    }
}
