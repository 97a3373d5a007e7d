/*
 * Upgrades a stored evaluation tree from its version 17 entity classes to the current entity
 * classes. It does this by building one AutoMapper configuration that pairs each old type
 * registered here with its current counterpart. The constructor builds that configuration through
 * six helper methods, which all register maps on the same expression, then validates it and keeps
 * the resulting mapper. Convert hands a version 17 root to that mapper, which walks the whole
 * object graph. Most pairs copy members by name. A few maps instead fill members with fixed new
 * defaults, append or insert dashboard entries after mapping, or translate enum values through
 * ConvertToTargetEnum, which throws for enum types it does not handle.
 */
using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.CurvePointSource;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version17To18
{
    /// <summary>
    /// This converter converts a version 17 EvaluationEntityRoot into a current version EvaluationEntityRoot entity.
    /// </summary>
    public class EvaluationEntityConverterVersion17To18
    {
        /// <summary>
        /// Assigned only in the constructor and never replaced afterwards. Every Convert call on
        /// this instance reuses it, so the cost of building and validating the configuration is
        /// paid once per converter instance, not once per conversion.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Configuration errors surface here, not during conversion. If a destination member has
        /// neither a matching source member nor an explicit rule, the constructor throws before any
        /// entity is converted. A converter that was created successfully therefore holds a
        /// validated mapping for every registered pair.
        /// </summary>
        public EvaluationEntityConverterVersion17To18()
        {
            // By the time this call returns, the lambda has run and all six helpers have
            // registered their maps. The validation on the next line checks every registered map.
            // Adding a property to a current entity therefore needs either a same-named property
            // on the version 17 type or an explicit ForMember rule here; otherwise construction
            // fails.
            var mapperConfiguration = CreateMapperConfiguration();
            // Checks configuration
            mapperConfiguration.AssertConfigurationIsValid();
            // Reached only when validation passed. The mapper built from the validated
            // configuration is the single object MapEvalEntityRootSourceToTarget uses for every
            // conversion.
            _mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Creates a mapper configuration instance, setting up the mapping of the evaluation entity classes.
        /// </summary>
        private static MapperConfiguration CreateMapperConfiguration()
        {
            // The lambda runs once while the configuration is built. Include only records a
            // derived type pair, and that pair is looked up when the configuration is finalized. A
            // base map registered here may therefore include a pair that a later helper registers.
            return new MapperConfiguration(cfg =>
            {
                // With null collections allowed, a null list in a version 17 entity stays null in
                // the current entity instead of becoming an empty collection. Code that reads
                // converted entities must accept null collections wherever the old data had them.
                // The AfterMap steps further down depend on the mapped dashboard lists being
                // present.
                cfg.AllowNullCollections = true;
                // A null nested object in the source likewise leaves the matching target member
                // null, rather than making the mapper create an empty instance for it.
                cfg.AllowNullDestinationValues = true;
                
                // This root pair is the type Convert asks the mapper for. Its members are mapped
                // through the pairs registered below, so each complex type reachable from the root
                // that differs between the two versions needs its own map for validation to pass.
                cfg.CreateMap<EvaluationEntityRoot, Current.Evaluation.EvalEntity.EvaluationEntityRoot>();

                // This is a polymorphic base map. When a member declared as ItemEntityBase holds
                // one of the six derived version 17 entities, the mapper uses the included derived
                // pair. For example, a KineticsEntity becomes a current KineticsEntity and gets
                // its kinetics-specific default rules, not a bare base instance. Each included
                // pair is also registered with its own CreateMap, here or in a helper.
                cfg.CreateMap<ItemEntityBase, Current.Evaluation.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, Current.Evaluation.EvalEntity.EvaluationEntity>()
                    .Include<ConcentrationEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationEntity>()
                    .Include<EpitopeBinningEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningEntity>()
                    .Include<KineticsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, Current.Evaluation.EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, Current.Evaluation.EvalEntity.Sensorgram.SensorgramEntity>();

                // This map is registered here rather than in a helper, and it is also listed among
                // the ItemEntityBase includes above. An EvaluationEntity reached directly or
                // through the base type therefore uses this same pair.
                cfg.CreateMap<EvaluationEntity, Current.Evaluation.EvalEntity.EvaluationEntity>();

                // The helpers only add maps to cfg and share no other state, so the order of these
                // six calls does not change the result. No type pair is registered twice across
                // them, so no helper overrides another.
                EvaluationCommonMapperConfiguration(cfg);
                SensorgramMapperConfiguration(cfg);
                PlotMapperConfiguration(cfg);
                KineticsAffinityMapperConfiguration(cfg);
                ConcentrationMapperConfiguration(cfg);
                EpitopeBinningMapperConfiguration(cfg);
            });
        }

        /// <summary>
        /// Add mapping of the EvaluationCommon class members
        /// </summary>
        /// <param name="cfg">MapperConfiguration instance</param>
        private static void EvaluationCommonMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // The common blank subtraction pairs copy by name. The kinetics-specific blank
            // subtraction settings use a separate type and are mapped in
            // KineticsAffinityMapperConfiguration.
            cfg.CreateMap<BlankDefinitionTypeKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
            cfg.CreateMap<BlankSubtractionSettingsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

            // These chart settings pairs copy by name. The same current ChartSettingsEntity and
            // ChartCaptionEntity types are also built directly, with fixed values, for the
            // kinetics reference chart further down.
            cfg.CreateMap<ChartCaptionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
            cfg.CreateMap<ChartSettingsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
            cfg.CreateMap<ColorByChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

            // Curve filter pairs. The section item key hierarchy below needs both the base map
            // with its Includes and one CreateMap per derived key type, so that a key held through
            // its base type is mapped as its real kind.
            cfg.CreateMap<CurveFilterEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
            cfg.CreateMap<CurveFilterSectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
            cfg.CreateMap<CurveFilterSectionItemEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
            // A section item key held through its base type is dispatched by runtime type to one
            // of five derived key maps: concentrations, float, integer, string or enum. Four of
            // them are registered directly below; the enum key has its own map with a custom rule
            // after a blank line.
            cfg.CreateMap<CurveFilterSectionItemKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                .Include<CurveFilterSectionItemConcentrationsKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<CurveFilterSectionItemFloatKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                .Include<CurveFilterSectionItemIntegerKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                .Include<CurveFilterSectionItemStringKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                .Include<CurveFilterSectionItemEnumKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();

            // The enum key is the only curve filter key whose Value is not copied by name. The
            // version 17 Value belongs to an old enum type, and ConvertToTargetEnum returns the
            // matching current enum. An old key holding a ControlTypeDal, for example, yields a
            // current ControlTypeDal. A key holding any enum type other than the four handled
            // makes ConvertToTargetEnum throw, and the conversion of the whole root fails.
            cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                 .ForMember(dest => dest.Value, opts => {opts.MapFrom(src => ConvertToTargetEnum(src.Value));});

            // The mapper creates CurveGroupEntity through its two-argument constructor, passing
            // the old GroupKey and LongGroupKey, instead of using a parameterless constructor. The
            // remaining members are then mapped onto that new instance as usual.
            cfg.CreateMap<CurveGroupEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
            // A grouping choice is dispatched by runtime type.
            // UserDefinedVariableGroupingChoiceEntity is included both here and under
            // InjectionGroupingChoiceEntity. It therefore reaches its own map whichever of the two
            // base types declares the member that holds it.
            cfg.CreateMap<GroupingChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                .Include<InjectionGroupingChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<UserDefinedVariableGroupingChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
            cfg.CreateMap<GroupingEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
            cfg.CreateMap<InjectionGroupingChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<UserDefinedVariableGroupingChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
            cfg.CreateMap<ThumbnailAxisSettingsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
            cfg.CreateMap<ThumbnailLogAxisSettingsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
            cfg.CreateMap<ThumbnailSettingsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
            cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            // The four injection identification pairs copy by name. They apply to every member of
            // these types anywhere in the old graph.
            cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
            cfg.CreateMap<InjectionTypeAndIndexAndSubInjectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity>();
            cfg.CreateMap<InjectionTypeAndIndexEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
            cfg.CreateMap<VariableAndResponseInjectionsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

            // Dashboard element entries use this plain map. The plot and kinetics GUI state maps
            // later add one extra entry of the current type to their lists after mapping.
            cfg.CreateMap<DashboardElementGuiStateEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>();

            // EvaluationExportEntity is not among the export hierarchy includes below and maps as
            // a plain pair.
            cfg.CreateMap<EvaluationExportEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
            // Export entries are dispatched by runtime type in two levels. This base map separates
            // audit trail, properties, report point table and solvent correction exports from item
            // exports. The item exports then branch into five kinds in the map for
            // EvaluationExportEvaluationItemBaseEntity further down.
            cfg.CreateMap<EvaluationExportBaseEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                .Include<EvaluationExportAuditTrailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                .Include<EvaluationExportEvaluationItemBaseEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportPropertiesEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                .Include<EvaluationExportReportPointTableEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                .Include<EvaluationExportSolventCorrectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            cfg.CreateMap<EvaluationExportAuditTrailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();
            cfg.CreateMap<EvaluationExportPropertiesEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
            cfg.CreateMap<EvaluationExportReportPointTableEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
            cfg.CreateMap<EvaluationExportSolventCorrectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            // Five item export kinds hang off this map. A plot export stored in a member typed as
            // the item base produces the current plot export type, not the item base type.
            cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportConcentrationEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>()
                .Include<EvaluationExportEpitopeBinningEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>()
                .Include<EvaluationExportKineticsAffinityEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                .Include<EvaluationExportPlotEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                .Include<EvaluationExportSensorgramEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            cfg.CreateMap<EvaluationExportConcentrationEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
            cfg.CreateMap<EvaluationExportEpitopeBinningEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>();
            cfg.CreateMap<EvaluationExportKineticsAffinityEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
            cfg.CreateMap<EvaluationExportPlotEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
            cfg.CreateMap<EvaluationExportSensorgramEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

            cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

            cfg.CreateMap<EvaluationTemplateMessageEntity, Current.Evaluation.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

            cfg.CreateMap<MarkerAssignmentEntity, Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
            cfg.CreateMap<MarkerAssignmentsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

            cfg.CreateMap<MarkerDefinitionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
            cfg.CreateMap<MarkerDefinitionsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

            cfg.CreateMap<ReportPointDefinitionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

            cfg.CreateMap<SensorgramChartEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
            cfg.CreateMap<SensorgramChartSettingsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

            // Alignment details held through the base type resolve by runtime type to injection or
            // report point details. Both derived pairs are registered just below.
            cfg.CreateMap<AlignmentDetailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                .Include<InjectionDetailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                .Include<ReportPointDetailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            cfg.CreateMap<AlignmentEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();
            cfg.CreateMap<AlignmentsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();
            cfg.CreateMap<InjectionDetailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
            cfg.CreateMap<ReportPointDetailEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            cfg.CreateMap<ReportPointKeyEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();

            cfg.CreateMap<ShowReportPointChoiceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
            cfg.CreateMap<ShowReportPointChoicesEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

            cfg.CreateMap<SolventCorrectionCurveEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
            cfg.CreateMap<SolventCorrectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

            cfg.CreateMap<ColumnsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
            cfg.CreateMap<SortOrderEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

            // This is the widest polymorphic map in the converter. A column source held as
            // CurveSourceEntity may be any of sixteen derived types from several feature areas.
            // Their derived pairs are registered in this method and in the Plot, Concentration,
            // EpitopeBinning and Sensorgram helpers. A new derived column source needs an Include
            // here as well as its own CreateMap, or instances of it held through the base type are
            // not dispatched to its own map.
            cfg.CreateMap<CurveSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                .Include<BoundaryValuesSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                .Include<ConcentrationColumnSourceEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                .Include<CurrentXValueSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                .Include<Ec50ResultColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                .Include<Ec50SettingColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                .Include<EpitopeBinningColumnSourceEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<EpitopeBinningHeatMapColumnSourceEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>()
                .Include<FormulaPointSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                .Include<GeneralVariableSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                .Include<InjectVariableSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                .Include<NormalizedCurveAnalysisSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                .Include<PlaResultColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                .Include<PlaSettingsColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                .Include<ReportPointSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                .Include<SubtractionCurvePointSourceEntity, Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>()
                .Include<UserDefinedVariableSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();
            // Four of the sixteen column sources live in the table area and are registered here.
            // The other twelve are registered with their feature areas: eight in the plot helper,
            // two in epitope binning, one in concentration and one in sensorgram.
            cfg.CreateMap<GeneralVariableSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
            cfg.CreateMap<InjectVariableSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
            cfg.CreateMap<ReportPointSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
            cfg.CreateMap<UserDefinedVariableSourceEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

            // The variable edit pairs copy by name, covering edited steps, injections,
            // concentration units, chip spots and user-defined variable columns.
            cfg.CreateMap<ColumnDescriptionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
            cfg.CreateMap<EditedConcentrationUnitEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
            cfg.CreateMap<EditedStepEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
            cfg.CreateMap<EvaluationPropertiesChipSpotEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
            cfg.CreateMap<InjectionDataEditEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
            cfg.CreateMap<InjectionEditEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
            cfg.CreateMap<StepEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
            cfg.CreateMap<VariableEditEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
            cfg.CreateMap<UserDefinedVariableColumnEntity, Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            // The remove-ranges pairs copy by name, from the chart level down to single ranges.
            cfg.CreateMap<ChartRangesEntity, Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
            cfg.CreateMap<RangeEntity, Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
            cfg.CreateMap<RemoveRangesCurveEntity, Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();
            cfg.CreateMap<RemoveRangesCurveSetEntity, Current.Evaluation.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();

            // This is the expression hierarchy. A member typed as ExpressionBaseEntity dispatches
            // to the ExpressionEntity, linear regression, four parameter or second degree
            // polynomial maps. The last two are also included under ExpressionEntity below, so
            // they keep their own type when held through either base.
            cfg.CreateMap<ExpressionBaseEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                .Include<ExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<LinearRegressionExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                .Include<FourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<SecondDegreePolynomialEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            cfg.CreateMap<ExpressionBoundsEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();
            // This second level of dispatch covers members declared as ExpressionEntity. Linear
            // regression is not included here; it is reached only through ExpressionBaseEntity.
            cfg.CreateMap<ExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
            .Include<FourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
            .Include<SecondDegreePolynomialEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            cfg.CreateMap<ExpressionMessageDal, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();
            cfg.CreateMap<ExpressionParameterEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();

            cfg.CreateMap<FourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();
            cfg.CreateMap<LinearRegressionExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();
            // ParameterFitTypeDal gets a direct pair, like the other Dal types mapped plainly in
            // this file.
            cfg.CreateMap<ParameterFitTypeDal, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();

            cfg.CreateMap<SecondDegreePolynomialEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            cfg.CreateMap<CustomLinearRegressionExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>();
            cfg.CreateMap<ExponentialFourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>();
            cfg.CreateMap<StandardFourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            // Custom expressions form a separate branch. CustomExpressionEntity is not among the
            // ExpressionBaseEntity includes, and it dispatches only to its own three derived
            // kinds.
            cfg.CreateMap<CustomExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity>()
                .Include<CustomLinearRegressionExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>()
                .Include<ExponentialFourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>()
                .Include<StandardFourParameterExpressionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            cfg.CreateMap<ExpressionParameterNameValuePairEntity, Current.Evaluation.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity>();

            // Report tool settings are not mapped member by member. The whole Settings value is
            // passed to ReportToolSettingConversion.ReportToolEntityConverter.Convert, and
            // whatever that returns becomes the current Settings. Changes to how settings are
            // upgraded therefore belong in that converter, not in a map here.
            cfg.CreateMap<ReportToolEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity>()
                .ForMember(dest => dest.Settings, opts => opts.MapFrom(src => ReportToolSettingConversion.ReportToolEntityConverter.Convert(src.Settings)));

            // The method preview pairs, with their sections and parameters, copy by name.
            cfg.CreateMap<ReportToolMethodPreviewEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity>();
            cfg.CreateMap<ReportToolMethodPreviewSectionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>();

            cfg.CreateMap<ReportToolMethodPreviewParameterEntity, Current.Evaluation.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity>();                                       
        }

        /// <summary>
        /// Add mapping of the Plot class members
        /// </summary>
        /// <param name="cfg">MapperConfiguration instance</param>
        private static void PlotMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // The axis and boundary pairs of a plot copy by name.
            cfg.CreateMap<AxisSettingsEntity, Current.Evaluation.EvalEntity.Plot.AxisSettingsEntity>();
            cfg.CreateMap<AxisSettingEntity, Current.Evaluation.EvalEntity.Plot.AxisSettingEntity>();
            cfg.CreateMap<BoundariesEntity, Current.Evaluation.EvalEntity.Plot.BoundariesEntity>();
            cfg.CreateMap<BoundaryEntity, Current.Evaluation.EvalEntity.Plot.BoundaryEntity>();
            cfg.CreateMap<InjectMetadataVariableEntity, Current.Evaluation.EvalEntity.Plot.InjectMetadataVariableEntity>();
            // Every converted plot gets a new BlsMachineLearningEntity whose only member set here
            // is a default MachineLearningSettingsEntity. Nothing from the version 17 plot feeds
            // it. The lambda runs once per mapped plot, so no two converted plots share the
            // instance.
            cfg.CreateMap<PlotEntity, Current.Evaluation.EvalEntity.Plot.PlotEntity>()
                .ForMember(dest => dest.BlsMachineLearning, opts => opts.MapFrom(src =>             
                    new Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningEntity 
                    {
                        MachineLearningSettingsEntity = new Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning.MachineLearningSettingsEntity()
                    }
                ));

            // Curve analysis curves and models held through their base types resolve by runtime
            // type to the Ec50 or Pla variants registered below.
            cfg.CreateMap<CurveAnalysisCurveEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                .Include<Ec50CurveEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                .Include<PlaCurveEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<CurveAnalysisModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                .Include<PlaModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                .Include<Ec50ModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            cfg.CreateMap<CurveAnalysisSettingsEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();
            cfg.CreateMap<Ec50CurveEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();
            cfg.CreateMap<Ec50GroupEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();
            cfg.CreateMap<Ec50ModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            // Ec50ResultColumnEntity and Ec50SettingColumnEntity here, and the two Pla column
            // entities below, are targets of the CurveSourceEntity includes in the common helper.
            cfg.CreateMap<Ec50ResultColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();
            cfg.CreateMap<Ec50ResultModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();
            cfg.CreateMap<Ec50SettingColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();
            cfg.CreateMap<PlaCurveEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<PlaModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();
            cfg.CreateMap<PlaResultColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();
            cfg.CreateMap<PlaResultModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();
            cfg.CreateMap<PlaSettingsColumnEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();
            cfg.CreateMap<PlaSettingsModelEntity, Current.Evaluation.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();
            // This is another CurveSourceEntity target, registered with the plot pairs.
            cfg.CreateMap<NormalizedCurveAnalysisSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();
            cfg.CreateMap<RightAxisSettingsEntity, Current.Evaluation.EvalEntity.Plot.RightAxisSettingsEntity>();
            // After all members of a plot GUI state are mapped, one hidden element is appended at
            // the end of the converted dashboard list, at row 2, column 1. An old list with
            // entries A and B becomes A, B, BLSClassification. This step works on the mapped
            // target list, so it requires DashboardElements to be a list by then.
            cfg.CreateMap<PlotGuiStateEntity, Current.Evaluation.EvalEntity.Plot.PlotGuiStateEntity>()
                .AfterMap((src, dest) => dest.DashboardElements.Add(new Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity {
                    Identifier = "BLSClassification", 
                    IsVisible = false,
                    RowIndex = 2,
                    ColumnIndex = 1
                }));

            cfg.CreateMap<VariableEntity, Current.Evaluation.EvalEntity.Plot.VariableEntity>();
            // Two imported namespaces both declare a DataLabelsEntity. The version 17 plot type is
            // therefore named through its namespace, because the short name would be ambiguous.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.DataLabelsEntity, Current.Evaluation.EvalEntity.Plot.DataLabelsEntity>();
            // The boundary values, current X value and formula point sources registered here are
            // three more CurveSourceEntity targets.
            cfg.CreateMap<BoundaryValuesSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
            cfg.CreateMap<CurrentXValueSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
            cfg.CreateMap<FormulaPointSourceEntity, Current.Evaluation.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();
            cfg.CreateMap<RankingEntity, Current.Evaluation.EvalEntity.Plot.RankingCutOff.RankingEntity>();
            // The report point adjustment pairs copy by name. The blank subtraction entities here
            // are the plot-level table form, separate from the common blank subtraction settings
            // mapped earlier.
            cfg.CreateMap<AdjustedModelBaseEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
            cfg.CreateMap<AdjustmentForControlEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
            cfg.CreateMap<AdjustmentForControlTableEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
            cfg.CreateMap<AdjustmentForControlTableRowEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
            cfg.CreateMap<BlankSubtractionEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
            cfg.CreateMap<BlankSubtractionTableEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
            cfg.CreateMap<BlankSubtractionTableRowEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
            cfg.CreateMap<ListItemControlTypeEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
            cfg.CreateMap<ReportPointAdjustmentEntity, Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
        }

        /// <summary>
        /// Add mapping of the Sensorgram class members
        /// </summary>
        /// <param name="cfg">MapperConfiguration instance</param>
        private static void SensorgramMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // The sensorgram pairs copy by name.
            cfg.CreateMap<ChartTabEntity, Current.Evaluation.EvalEntity.Sensorgram.ChartTabEntity>();
            // SensorgramEntity is also reached through the ItemEntityBase includes, so a
            // sensorgram item held in a base-typed member uses this pair.
            cfg.CreateMap<SensorgramEntity, Current.Evaluation.EvalEntity.Sensorgram.SensorgramEntity>();
            cfg.CreateMap<SensorgramGuiStateEntity, Current.Evaluation.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();
            // This is the twelfth and last of the CurveSourceEntity targets that live outside the
            // common helper.
            cfg.CreateMap<SubtractionCurvePointSourceEntity, Current.Evaluation.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();
            cfg.CreateMap<CurveSubtractionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity>();
            cfg.CreateMap<CycleSubtractionEntity, Current.Evaluation.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity>();
        }

        /// <summary>
        /// Add mapping of the KineticsAffinity class members
        /// </summary>
        /// <param name="cfg">MapperConfiguration instance</param>
        private static void KineticsAffinityMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // KineticsAffinity blank subtraction settings use their own type, distinct from the
            // common BlankSubtractionSettingsEntity pair.
            cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();
            // The fit, parameter and quality control pairs copy by name.
            cfg.CreateMap<FitEntity, Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
            cfg.CreateMap<FitResultsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
            cfg.CreateMap<FitSettingsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
            cfg.CreateMap<MissingParametersEntity, Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();
            cfg.CreateMap<UValueResultsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();
            cfg.CreateMap<FittedParameterItemEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
            cfg.CreateMap<ParameterEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();
            cfg.CreateMap<ParameterFitOptionsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
            cfg.CreateMap<ParameterIdentifierEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();
            cfg.CreateMap<ReportParameterCollectionEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
            cfg.CreateMap<ReportParameterItemEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
            cfg.CreateMap<TemplateParameterCollectionEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
            cfg.CreateMap<TemplateParameterItemEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();
            cfg.CreateMap<QualityControlResultsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity>();
            cfg.CreateMap<ResultTableEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();
            // A result table column held as ResultColumnEntity resolves by runtime type to one of
            // seven column kinds. Each kind is registered right after this map.
            cfg.CreateMap<ResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                .Include<GeneralResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                .Include<InjectResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                .Include<ParameterDefinitionColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                .Include<QualityResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                .Include<UValueColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>()
                .Include<UserDefinedVariableResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>()
                .Include<ResultTableFormulaColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity>();
            cfg.CreateMap<GeneralResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
            cfg.CreateMap<InjectResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
            cfg.CreateMap<ParameterDefinitionColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
            cfg.CreateMap<QualityResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
            cfg.CreateMap<UValueColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>();
            cfg.CreateMap<UserDefinedVariableResultColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
            cfg.CreateMap<ResultTableFormulaColumnEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableFormulaColumnEntity>();
            cfg.CreateMap<ResultTableTemplate, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
            cfg.CreateMap<SortEntryEntity, Current.Evaluation.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();
            // Both display flags are set to false in the converted settings, whatever the version
            // 17 data held. The same two rules appear on the kinetics thumbnail settings below, so
            // a change to one default should be checked against the other.
            cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>()
                .ForMember(dest => dest.ExtrapolateAffinityCurves, options => options.MapFrom(src => false))
                .ForMember(dest => dest.ShowRmaxExpectedAndExtraCurves, options => options.MapFrom(src => false));
            cfg.CreateMap<AffinityRangeEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
            cfg.CreateMap<ConstantRmaxEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
            // This is the kinetics DataLabelsEntity, named through its namespace for the same
            // ambiguity as the plot one.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();
            cfg.CreateMap<KinCurveEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
            // Kinetics entities receive four members that are never read from the source. They are
            // a reference chart with automatic X and Y scaling and an empty color-by name, a
            // reference caption with an empty custom caption, an acceptance state of Rejected, and
            // default machine learning settings. Each map call builds new instances, so every
            // converted kinetics entity owns its own settings objects.
            cfg.CreateMap<KineticsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                .ForMember(dest => dest.ReferenceChartSettings, opts => opts.MapFrom(src => 
                    new Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity {
                        IsXAutoScale = true, 
                        IsYAutoScale = true, 
                        SelectedColorByName = ""
                    }))
                .ForMember(dest => dest.ReferenceChartCaption, opts => opts.MapFrom(src => 
                    new Current.Evaluation.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity { 
                        CustomCaption = string.Empty
                    }))
                .ForMember(dest => dest.VisibleAcceptanceState, options => options.MapFrom(src => Current.Evaluation.EvalEntity.KineticsAffinity.Settings.VisibleAcceptanceStateDal.Rejected))
                .ForMember(dest => dest.MachineLearningSettingsEntity,
                    opts => opts.MapFrom(src => new Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning.MachineLearningSettingsEntity()));

            // After mapping, a hidden KineticsAffinityClassification element at row 1, column 3 is
            // inserted at index 2 of the converted dashboard list. Later entries shift back, so A,
            // B, C, D becomes A, B, KineticsAffinityClassification, C, D. Inserting at index 2
            // needs a list with at least two mapped entries; with fewer, Insert throws and the
            // conversion fails. Unlike the plot map, this inserts rather than appends.
            cfg.CreateMap<KineticsGuiStateEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>()
                .AfterMap((src, dest) => dest.DashboardElements.Insert(2, new Current.Evaluation.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity {
                    Identifier = "KineticsAffinityClassification", 
                    IsVisible = false,
                    RowIndex = 1,
                    ColumnIndex = 3
            }));

            // These are the same two false flags as on the all-series affinity range settings
            // above.
            cfg.CreateMap<KineticsThumbnailSettingsEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>()
                .ForMember(dest => dest.ExtrapolateAffinityCurves, options => options.MapFrom(src => false))
                .ForMember(dest => dest.ShowRmaxExpectedAndExtraCurves, options => options.MapFrom(src => false));
            cfg.CreateMap<OnOffRateEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
            cfg.CreateMap<SampleCurveCollectionEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
            // Every converted series gets a new machine learning entity whose classifications list
            // is created empty, with Count 0, rather than null. This holds even though null
            // collections are otherwise allowed.
            cfg.CreateMap<SeriesEntity, Current.Evaluation.EvalEntity.KineticsAffinity.Settings.SeriesEntity>()
                .ForMember(dest => dest.MachineLearning, opts => opts.MapFrom(src => 
                    new Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning.SeriesMachineLearningEntity { 
                        Classifications = new Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning.SeriesClassificationsEntity { 
                            Classifications = new System.Collections.Generic.List<Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning.ClassificationTypeDal>() 
                        } 
                    }));
        }

        /// <summary>
        /// Add mapping of the Concentration class members
        /// </summary>
        /// <param name="cfg">MapperConfiguration instance</param>
        private static void ConcentrationMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // ConcentrationEntity is one of the ItemEntityBase includes, so a concentration item
            // held in a base-typed member uses this pair.
            cfg.CreateMap<ConcentrationEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationEntity>();
            cfg.CreateMap<CalibrationCurveEntity, Current.Evaluation.EvalEntity.Concentration.CalibrationCurveEntity>();
            // The Dal types of the concentration area are mapped as direct pairs alongside the
            // entities that hold them.
            cfg.CreateMap<CalibrationCurveTypeDal, Current.Evaluation.EvalEntity.Concentration.CalibrationCurveTypeDal>();
            cfg.CreateMap<CalibrationExpressionTypeDal, Current.Evaluation.EvalEntity.Concentration.CalibrationExpressionTypeDal>();
            cfg.CreateMap<CalibrationTrendCurveEntity, Current.Evaluation.EvalEntity.Concentration.CalibrationTrendCurveEntity>();
            cfg.CreateMap<CalibrationTrendEntity, Current.Evaluation.EvalEntity.Concentration.CalibrationTrendEntity>();
            cfg.CreateMap<CalibrationTrendTypeDal, Current.Evaluation.EvalEntity.Concentration.CalibrationTrendTypeDal>();
            cfg.CreateMap<ChannelNormalizationEntity, Current.Evaluation.EvalEntity.Concentration.ChannelNormalizationEntity>();
            cfg.CreateMap<ChannelNormalizationFactorEntity, Current.Evaluation.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();
            cfg.CreateMap<ConcentrationChartEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationChartEntity>();
            // This is the CurveSourceEntity target for concentration columns.
            cfg.CreateMap<ConcentrationColumnSourceEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();
            cfg.CreateMap<ConcentrationGroupEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationGroupEntity>();
            cfg.CreateMap<ConcentrationGroupingModeDal, Current.Evaluation.EvalEntity.Concentration.ConcentrationGroupingModeDal>();
            cfg.CreateMap<ConcentrationGuiStateEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationGuiStateEntity>();
            cfg.CreateMap<ConcentrationValueEntity, Current.Evaluation.EvalEntity.Concentration.ConcentrationValueEntity>();
            cfg.CreateMap<ConcentrationValueTypeDal, Current.Evaluation.EvalEntity.Concentration.ConcentrationValueTypeDal>();
            cfg.CreateMap<MeasuredValueTypeDal, Current.Evaluation.EvalEntity.Concentration.MeasuredValueTypeDal>();
            cfg.CreateMap<PointEntity, Current.Evaluation.EvalEntity.Concentration.PointEntity>();
            cfg.CreateMap<PointResultsEntity, Current.Evaluation.EvalEntity.Concentration.PointResultsEntity>();
            cfg.CreateMap<TrendPointEntity, Current.Evaluation.EvalEntity.Concentration.TrendPointEntity>();
        }

        /// <summary>
        /// Add mapping of the EpitopeBinning class members
        /// </summary>
        /// <param name="cfg">MapperConfiguration instance</param>
        private static void EpitopeBinningMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // The curve subtraction pairs here belong to the epitope binning namespaces on both
            // sides, separate from the common curve subtraction pairs in the sensorgram helper.
            cfg.CreateMap<BlankInjectionEntity, Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity>();
            cfg.CreateMap<EpitopeBinningCurveSubtractionEntity, Current.Evaluation.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity>();
            cfg.CreateMap<EpitopeBinningAssignableInjectionsEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity>();
            cfg.CreateMap<EpitopeBinningBinChartEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity>();
            cfg.CreateMap<EpitopeBinningBinSettingsEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity>();
            // The column source and heat map column source here are the two epitope binning
            // targets of the CurveSourceEntity includes.
            cfg.CreateMap<EpitopeBinningColumnSourceEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>();
            cfg.CreateMap<EpitopeBinningHeatMapColumnSourceEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();
            // EpitopeBinningEntity is one of the ItemEntityBase includes, so an epitope binning
            // item held in a base-typed member uses this pair.
            cfg.CreateMap<EpitopeBinningEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningEntity>();
            cfg.CreateMap<EpitopeBinningGuiStateEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity>();
            cfg.CreateMap<EpitopeBinningHeatMapEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity>();
            cfg.CreateMap<EpitopeBinningSensorgramEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity>();
            cfg.CreateMap<EpitopeBinningSensorgramGroupEntity, Current.Evaluation.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity>();           
        }

        /// <summary>
        /// This is the public entry point. It returns a newly built current-version root whose
        /// object graph is produced by the mapper configured in the constructor, including the
        /// fixed defaults and dashboard entries added by the maps above.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationEntityRoot Convert(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Maps the EvaluationEntityRoot object.
        /// </summary>
        /// <param name="sourceVersionEvaluationEntityRoot">The source evaluation entity root object (old version)</param>
        private Current.Evaluation.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // The target type argument selects the root pair registered first in
            // CreateMapperConfiguration. Any exception thrown by a member rule stops the whole
            // conversion, such as ConvertToTargetEnum rejecting an enum or an Insert on too short
            // a dashboard list.
            return _mapper.Map<Current.Evaluation.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        // maps to target version enumeration
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // The runtime type of src picks the branch. Each branch casts to the version 17 enum
            // and asks EnumConverter.MapByNameFast for a value of the current enum type of the
            // same name, then returns it as Enum. Only these four enum types are handled. The
            // checks test distinct types and cannot overlap, so their order does not matter.
            if (src is FlowCellTypeDal)
            {
                var detailType = (FlowCellTypeDal)src;
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(detailType);
            }
            if (src is ControlTypeDal)
            {
                var detailType = (ControlTypeDal)src;
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(detailType);
            }
            if (src is SensorgramTypeDal)
            {
                var detailType = (SensorgramTypeDal)src;
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(detailType);
            }
            if (src is StepPurposeTypeDal)
            {
                var detailType = (StepPurposeTypeDal)src;
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Current.Evaluation.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(detailType);
            }
            // This is reached for any other enum type, and also for a null src, because an is-test
            // on null is false in every branch. The ArgumentException names src as the offending
            // parameter.
            throw new ArgumentException("not supported enum", "src");
        }

    }
}
