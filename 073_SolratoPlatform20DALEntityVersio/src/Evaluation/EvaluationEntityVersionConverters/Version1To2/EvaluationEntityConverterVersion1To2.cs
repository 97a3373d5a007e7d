/*
 * Converts a Version 1 evaluation entity tree into the matching Version 2 tree with AutoMapper,
 * copying members between classes that share a simple name across the two version namespaces. The
 * constructor builds one configuration. It registers a map for each Version 1 class that can occur
 * under the root and links base-class maps to subclass maps with Include, so members typed as a
 * base class keep their concrete kind. It validates that configuration before creating the mapper
 * it keeps. Convert passes the root to a private helper that makes a single Map call, and
 * AutoMapper then descends through nested objects and collection elements using the registered
 * maps. Only the curve group map builds its destination through a constructor call, fed with the
 * Version 1 group keys; AutoMapper creates every other destination itself and fills it member by
 * member.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.Sensorgram.CurveSubtraction;
using AutoMapper;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version1To2
{
    /// <summary>
    /// Entity converter of the evaluation entity from Version 1 to Version 2
    /// </summary>
    public class EvaluationEntityConverterVersion1To2
    {
        /// <summary>
        /// Assigned only in the constructor, after the configuration has passed validation, and
        /// read only by MapLibraryRootVer1ToVer2. Being readonly, it gives every Convert call on
        /// one instance the same set of maps, so the costly configuration work runs once per
        /// instance rather than once per conversion.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Creates an entity converter to convert the evaluation entity from Version 1 to Version 2.
        /// </summary>
        public EvaluationEntityConverterVersion1To2()
        {
            // The lambda only registers maps; nothing is converted while it runs, and the
            // configuration is sealed when the MapperConfiguration is built. That is why an
            // Include can name a subclass map registered further down. Members are paired by name,
            // so a Version 2 member with no same-named Version 1 member, or a nested Version 1
            // class with no CreateMap, makes the validation below throw. The constructor then
            // fails before any conversion can run.
            var config = new MapperConfiguration(cfg =>
            {
                // A collection member that is null in the Version 1 entity stays null in Version 2
                // instead of becoming an empty collection. A missing list and an empty list
                // therefore remain distinguishable after conversion, and code reading Version 2
                // entities has to expect null collection members.
                cfg.AllowNullCollections = true;
                // Null source values are written as null into the destination rather than replaced
                // by a newly created default object. For example, a nested object member that is
                // null in a Version 1 entity is still null on the converted Version 2 entity, not
                // an empty instance.
                cfg.AllowNullDestinationValues = true;

                // EvaluationEntity
                cfg.CreateMap<EvaluationEntityRoot, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntityRoot>();
                // Polymorphic map for the item base class. When the object behind a member typed
                // ItemEntityBase is really an EvaluationEntity, KineticsEntity, PlotEntity or
                // SensorgramEntity, the Include calls make AutoMapper switch to that subclass's
                // map. The Version 2 tree then receives, for instance, a Version 2 PlotEntity
                // rather than a bare Version 2 ItemEntityBase. Each of the four pairs also has its
                // own CreateMap elsewhere in this lambda, which is where its members are actually
                // copied.
                cfg.CreateMap<ItemEntityBase, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.KineticsAffinity.Settings.KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.SensorgramEntity>();
                // Target of the first Include above. An EvaluationEntity met directly, or through
                // a member typed as ItemEntityBase, is converted by this map.
                cfg.CreateMap<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntity>();

                // EvaluationEntityCommon
                // EvaluationEntityCommon.BlankSubtraction
                cfg.CreateMap<BlankDefinitionTypeKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
                // Blank subtraction type keys and settings convert purely by name. The
                // kinetics/affinity section further down registers its own blank subtraction
                // settings class, which is a separate type with a separate map.
                cfg.CreateMap<BlankSubtractionSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();
                // EvaluationEntityCommon.ChartSettings
                cfg.CreateMap<ChartCaptionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
                // Chart caption, chart settings and color choice each get a plain name-based map.
                // Any of them reached from another entity, including as an element of a
                // collection, is converted through these maps.
                cfg.CreateMap<ChartSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
                cfg.CreateMap<ColorByChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();
                // EvaluationEntityCommon.CurveFilter
                cfg.CreateMap<CurveFilterEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
                // Section, section item and concentrations key/value entities have plain maps.
                // Their members are copied by name, and any collections of them are rebuilt
                // element by element, with a null collection left null as configured above.
                cfg.CreateMap<CurveFilterSectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
                cfg.CreateMap<CurveFilterSectionItemEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
                // Filter item keys come in four kinds: concentrations, float, integer and string.
                // Because of these Include calls, a Version 1 float key held in a member or
                // collection typed as CurveFilterSectionItemKeyEntity becomes a Version 2 float
                // key, not a base key. A new key subclass added to Version 1 needs both its own
                // CreateMap and an Include here; otherwise the base map has no route to a Version
                // 2 subclass for it.
                cfg.CreateMap<CurveFilterSectionItemKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                    .Include<CurveFilterSectionItemConcentrationsKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                    .Include<CurveFilterSectionItemFloatKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                    .Include<CurveFilterSectionItemIntegerKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                    .Include<CurveFilterSectionItemStringKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
                // These four maps are where the key Include calls above dispatch. For example, an
                // integer key reached through a base-typed member is converted by the integer key
                // map.
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
                // EvaluationEntityCommon.CurveGrouping
                cfg.CreateMap<CurveGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
                // Grouping choices form a two-level hierarchy: GroupingChoiceEntity includes
                // InjectionGroupingChoiceEntity, whose own map includes
                // UserDefinedVariableGroupingChoiceEntity. An injection grouping choice held as a
                // GroupingChoiceEntity therefore becomes the Version 2 injection grouping choice
                // instead of a plain Version 2 GroupingChoiceEntity.
                cfg.CreateMap<GroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                    .Include<InjectionGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
                // GroupingEntity has no subclass registrations and converts by name alone.
                cfg.CreateMap<GroupingEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
                // The middle level of the grouping hierarchy: it is included by the
                // GroupingChoiceEntity map and is itself a base map. A user-defined variable
                // choice held where an InjectionGroupingChoiceEntity is expected is converted to
                // the Version 2 user-defined variable choice.
                cfg.CreateMap<InjectionGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                    .Include<UserDefinedVariableGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                // The thumbnail axis, logarithmic axis and thumbnail settings maps are registered
                // as three standalone pairs, with no Include calls between them.
                cfg.CreateMap<ThumbnailAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
                cfg.CreateMap<ThumbnailLogAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
                cfg.CreateMap<ThumbnailSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
                // Target of the Include on the injection grouping choice map; user-defined
                // variable choices are converted here.
                cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                // EvaluationEntityCommon.CurveInjection
                cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                // Injection identifiers with and without sub-index, and the variable/response
                // injection pairing, are copied member by member with no custom rules. Members
                // that share name and type are assigned directly, and members of other registered
                // classes go through their own maps.
                cfg.CreateMap<InjectionTypeAndIndexEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
                cfg.CreateMap<VariableAndResponseInjectionsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();
                // EvaluationEntityCommon.EvaluationExport
                cfg.CreateMap<EvaluationExportBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                    .Include<EvaluationExportEvaluationItemBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportPropertiesEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                    .Include<EvaluationExportReportPointTableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                    .Include<EvaluationExportSolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                // EvaluationExportEntity is not listed among the Includes of
                // EvaluationExportBaseEntity, so it converts only through this plain map and never
                // through the export hierarchy.
                cfg.CreateMap<EvaluationExportEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
                // The export hierarchy has two levels. EvaluationExportBaseEntity includes this
                // item base class along with the properties, report point table and solvent
                // correction exports. This map in turn includes the kinetics/affinity, plot and
                // sensorgram exports. A plot export held where this item base class is expected is
                // therefore converted to the Version 2 plot export.
                cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportKineticsAffinityEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                    .Include<EvaluationExportPlotEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                    .Include<EvaluationExportSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                // The concrete export maps that both levels of Include calls above dispatch to.
                // Each copies its members by name.
                cfg.CreateMap<EvaluationExportKineticsAffinityEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
                cfg.CreateMap<EvaluationExportPlotEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
                cfg.CreateMap<EvaluationExportPropertiesEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
                cfg.CreateMap<EvaluationExportReportPointTableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
                cfg.CreateMap<EvaluationExportSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                // The settings group selection is not part of either export Include list; it is a
                // standalone pair.
                cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
                cfg.CreateMap<EvaluationExportSolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                // EvaluationEntityCommon.EvaluationTemplate
                cfg.CreateMap<EvaluationTemplateMessageEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();
                // EvaluationEntityCommon.MarkerAssignment
                cfg.CreateMap<MarkerAssignmentEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
                // Marker assignment and marker assignments are registered as a pair, as are the
                // two marker definition classes below. AutoMapper needs a map for every nested
                // class it meets, and a missing one fails the validation at the end of the
                // constructor.
                cfg.CreateMap<MarkerAssignmentsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();
                // EvaluationEntityCommon.MarkerDefinition
                cfg.CreateMap<MarkerDefinitionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
                // Marker definitions follow the same plain singular/plural pattern as the
                // assignments above.
                cfg.CreateMap<MarkerDefinitionsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();
                // EvaluationEntityCommon.ReportPointDefinition
                cfg.CreateMap<ReportPointDefinitionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();
                // EvaluationEntityCommon.SensorgramChart
                cfg.CreateMap<SensorgramChartEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
                // Sensorgram chart and chart settings map plainly. The adjustment and report point
                // display classes that follow sit in sub-namespaces of the same chart area.
                cfg.CreateMap<SensorgramChartSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();
                // An adjustment detail is either an injection detail or a report point detail.
                // These Include calls keep that distinction, so a detail held as
                // AdjustmentDetailEntity comes out as the matching Version 2 detail class, whose
                // own maps are registered a few lines below.
                cfg.CreateMap<AdjustmentDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailEntity>()
                    .Include<InjectionDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity>()
                    .Include<ReportPointDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity>();
                // Adjustment and adjustments convert by name. If either holds detail objects typed
                // as the base class, those objects go through the polymorphic detail map above.
                cfg.CreateMap<AdjustmentEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentEntity>();
                cfg.CreateMap<AdjustmentsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentsEntity>();
                cfg.CreateMap<InjectionDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity>();
                cfg.CreateMap<ReportPointDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity>();
                // The report point key has its own plain map and is not part of the adjustment
                // detail hierarchy.
                cfg.CreateMap<ReportPointKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity>();
                // The show report point choice and choices classes are a plain pair with no
                // polymorphism.
                cfg.CreateMap<ShowReportPointChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                cfg.CreateMap<ShowReportPointChoicesEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
                // EvaluationEntityCommon.SolventCorrection
                cfg.CreateMap<SolventCorrectionCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
                // Solvent correction curve and solvent correction entities convert by name, with
                // no constructor or member overrides.
                cfg.CreateMap<SolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();
                // EvaluationEntityCommon.Table
                cfg.CreateMap<ColumnsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
                // Curve sources form the widest hierarchy, with eight included subclasses across
                // three namespaces. Four are table sources from this section, three (boundary
                // values, current X value and formula) come from the plot section, and one
                // (subtracted curves) comes from the sensorgram section. A source of any of these
                // kinds held as CurveSourceEntity keeps its concrete type. The subclass maps from
                // the other sections are registered further down, which works because maps are
                // resolved only once the lambda has returned.
                cfg.CreateMap<CurveSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                    .Include<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                    .Include<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                    .Include<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                    .Include<UserDefinedVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                    .Include<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                    .Include<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                    .Include<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                    .Include<SubtractedCurvesPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                // Targets of the four table-source Includes above; the other four targets sit in
                // the plot and sensorgram sections.
                cfg.CreateMap<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
                cfg.CreateMap<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
                cfg.CreateMap<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
                cfg.CreateMap<UserDefinedVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();
                // EvaluationEntityCommon.VariableEdit
                cfg.CreateMap<ColumnDescriptionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
                // The variable edit classes are all plain maps with no Include between them. Each
                // is converted by matching member names, and a class nested in another is
                // converted through its own entry in this list.
                cfg.CreateMap<EditedConcentrationUnitEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
                cfg.CreateMap<EditedStepEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
                cfg.CreateMap<EvaluationPropertiesChipSpotEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
                cfg.CreateMap<InjectionDataEditEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
                cfg.CreateMap<InjectionEditEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
                // StepEntity and EditedStepEntity are distinct classes with distinct maps; neither
                // is dispatched through the other.
                cfg.CreateMap<StepEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
                cfg.CreateMap<VariableEditEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();

                // EvaluationEntityKineticsAffinity
                // EvaluationEntityKineticsAffinity.BlankSubtraction
                cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();
                // EvaluationEntityKineticsAffinity.FitModels
                cfg.CreateMap<FitEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
                // Fit, fit results and fit settings are copied member by member. A member whose
                // type differs between versions needs either a registered map for that pair or a
                // built-in AutoMapper conversion, or validation fails.
                cfg.CreateMap<FitResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
                cfg.CreateMap<FitSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
                // EvaluationEntityKineticsAffinity.Parameters
                cfg.CreateMap<FittedParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
                // Report and template parameters come as collection/item pairs, and both halves of
                // each pair are registered. Fitted parameter items, fit options and parameter keys
                // are plain standalone maps.
                cfg.CreateMap<ParameterFitOptionsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
                cfg.CreateMap<ParameterKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.ParameterKeyEntity>();
                cfg.CreateMap<ReportParameterCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
                cfg.CreateMap<ReportParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
                cfg.CreateMap<TemplateParameterCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
                cfg.CreateMap<TemplateParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();
                // EvaluationEntityKineticsAffinity.ResultTable
                cfg.CreateMap<ResultTableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();
                // Result columns are general, inject, parameter definition or quality columns. A
                // column held as ResultColumnEntity, for instance in a table's column collection,
                // keeps its concrete kind in Version 2.
                cfg.CreateMap<ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                    .Include<GeneralResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                    .Include<InjectResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                    .Include<ParameterDefinitionColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                    .Include<QualityResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                // The concrete result column maps used by the Include calls above.
                cfg.CreateMap<GeneralResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
                cfg.CreateMap<InjectResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
                cfg.CreateMap<ParameterDefinitionColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
                cfg.CreateMap<QualityResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                // The result table template and sort entries are plain maps outside any Include
                // hierarchy.
                cfg.CreateMap<ResultTableTemplate, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
                cfg.CreateMap<SortEntryEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();
                // EvaluationEntityKineticsAffinity.Settings
                cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
                // The kinetics settings classes (ranges, constant Rmax, curves, GUI state,
                // thumbnails, rates, chart ranges, sample curves and series) are plain name-based
                // maps.
                cfg.CreateMap<AffinityRangeEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
                cfg.CreateMap<ConstantRmaxEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
                cfg.CreateMap<KinCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
                // This unqualified KineticsEntity is the Version 1 class brought in by the
                // KineticsAffinity.Settings using directive, the same class the ItemEntityBase
                // Include spells out in full. This map is where that Include dispatches.
                // Throughout the lambda, source names resolve to Version 1 through the using
                // directives, while each destination carries its full Version 2 namespace. Both
                // versions share simple class names, so an unqualified destination would map a
                // Version 1 class onto itself.
                cfg.CreateMap<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();
                cfg.CreateMap<KineticsGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
                cfg.CreateMap<KineticsThumbnailSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
                cfg.CreateMap<OnOffRateEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
                cfg.CreateMap<RangeEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.RangeEntity>();
                cfg.CreateMap<SampleChartRangesEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.SampleChartRangesEntity>();
                cfg.CreateMap<SampleCurveCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
                cfg.CreateMap<SeriesEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings.SeriesEntity>();

                // EvaluationEntityPlot
                cfg.CreateMap<AxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.AxisSettingsEntity>();
                // Axis, boundary, inject metadata variable, GUI state and variable classes of the
                // plot area are converted by name.
                cfg.CreateMap<AxisSettingEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.AxisSettingEntity>();
                cfg.CreateMap<BoundariesEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.BoundariesEntity>();
                cfg.CreateMap<BoundaryEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.BoundaryEntity>();
                cfg.CreateMap<InjectMetadataVariableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.InjectMetadataVariableEntity>();
                // PlotEntity is the third target of the ItemEntityBase Include; a plot held as an
                // item converts here.
                cfg.CreateMap<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.PlotEntity>();
                cfg.CreateMap<PlotGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.PlotGuiStateEntity>();
                cfg.CreateMap<VariableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.VariableEntity>();
                // EvaluationEntityPlot.CurvePointSource
                cfg.CreateMap<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
                // The current X value and formula point sources, together with the boundary values
                // source just before them, are targets of the CurveSourceEntity Include calls.
                cfg.CreateMap<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
                cfg.CreateMap<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();
                // SortOrderEntity is not among the CurveSourceEntity subclasses and is registered
                // as a standalone pair.
                cfg.CreateMap<SortOrderEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource.SortOrderEntity>();
                // EvaluationEntityPlot.RankingCutOff
                cfg.CreateMap<RankingEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.RankingCutOff.RankingEntity>();
                // EvaluationEntityPlot.ReportPointAdjustment
                cfg.CreateMap<AdjustedModelBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
                // The report point adjustment classes (control adjustment with its table and rows,
                // blank subtraction with its table and rows, list item control type, adjustment
                // and report point) are all plain maps.
                cfg.CreateMap<AdjustmentForControlEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
                cfg.CreateMap<AdjustmentForControlTableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
                cfg.CreateMap<AdjustmentForControlTableRowEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
                // This plot-level blank subtraction entity is a different class from the blank
                // subtraction settings near the top of the lambda: a different namespace and a
                // separate map.
                cfg.CreateMap<BlankSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
                cfg.CreateMap<BlankSubtractionTableEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
                cfg.CreateMap<BlankSubtractionTableRowEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
                cfg.CreateMap<ListItemControlTypeEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
                // AdjustedModelBaseEntity and these concrete adjustment classes are registered as
                // independent pairs; no Include links them.
                cfg.CreateMap<ReportPointAdjustmentEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
                cfg.CreateMap<ReportPointEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment.ReportPointEntity>();

                // EvaluationEntitySensorgram
                cfg.CreateMap<ChartTabEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.ChartTabEntity>();
                // SensorgramEntity is the fourth target of the ItemEntityBase Include; the
                // sensorgram GUI state below is a plain map.
                cfg.CreateMap<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.SensorgramEntity>();
                cfg.CreateMap<SensorgramGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();
                // EvaluationEntitySensorgram.CurvePointSource
                cfg.CreateMap<SubtractedCurvesPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                // EvaluationEntitySensorgram.CurveSubtraction
                cfg.CreateMap<CurveSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();
                // Curve and cycle subtraction are the last maps registered; the complete set is
                // then validated.
                cfg.CreateMap<CycleSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();
            });

            //default check to validate if the converter is configured proper
            config.AssertConfigurationIsValid();
            // Runs only after AssertConfigurationIsValid has returned without throwing. A
            // constructed converter therefore always holds a mapper whose configuration gives each
            // Version 2 destination member a matching source.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Convert a given Version 1 evaluation entity into the other Version 2.
        /// </summary>
        /// <param name="sourceVersionEvaluationEntityRoot">source version 1 evaluation entity</param>
        /// <returns>converted version 2 evaluation entity</returns>
        public Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntityRoot Convert(Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Convert only forwards to the private helper. Nothing here catches exceptions, so a
            // failure while mapping any nested member reaches the caller of Convert.
            return MapLibraryRootVer1ToVer2(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// convert each member of the version1 root entity
        /// </summary>
        /// <param name="sourceVersionEvaluationEntityRoot">source version 1 evaluation entity</param>
        private Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntityRoot MapLibraryRootVer1ToVer2(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // With only the destination type given, Map takes the source type from the runtime
            // type of the object passed in and finds the EvaluationEntityRoot map. From there it
            // walks every member, using the Include registrations to pick subclass maps. The
            // result is a new Version 2 root built by AutoMapper.
            return _mapper.Map<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }
    }
}
