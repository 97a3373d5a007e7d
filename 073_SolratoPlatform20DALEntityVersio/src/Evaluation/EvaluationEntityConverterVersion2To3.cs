/*
 * Upgrades an evaluation document from the version 2 entity model to the version 3 model by
 * letting AutoMapper copy the whole object graph. The constructor registers one map per version 2
 * type, with Include chains so that members typed as a base class keep their concrete subtype. A
 * few members that version 3 adds or changes are filled from local defaults or from
 * ReportPointConverterVersion2To3. The configuration is validated and compiled into one mapper per
 * instance, and Convert then maps a root and everything reachable from it in a single call. Short
 * type names resolve to version 2 through the using directives, while every version 3 type is
 * written out in full.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.Adjustments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation
    .EvaluationEntityVersionConverters.Version2To3
{
    /// <summary>
    /// Holds only the compiled mapper, so after construction an instance can convert any number of
    /// roots. Building and validating the configuration is the costly part, and it runs in the
    /// constructor each time an instance is created.
    /// </summary>
    public class EvaluationEntityConverterVersion2To3
    {
        /// <summary>
        /// Assigned once, at the end of the constructor and only after validation has passed.
        /// Convert therefore never runs against a configuration that failed
        /// AssertConfigurationIsValid, because the constructor throws first.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Registers every version 2 to version 3 type pair, checks that all destination members
        /// are accounted for, and compiles the mapper. Adding a member to a version 3 entity
        /// without a same-named version 2 member or an explicit ForMember makes this constructor
        /// throw.
        /// </summary>
        public EvaluationEntityConverterVersion2To3()
        {
            // Everything inside this lambda only registers maps; nothing is mapped here. Several
            // Include calls name derived maps that are created further down, which works because
            // the configuration is resolved as a whole once the lambda returns, not call by call.
            var config = new MapperConfiguration(cfg =>
            {
                #region RootItem

                // With this on, a null collection in the version 2 data stays null in the version
                // 3 result instead of becoming an empty collection. Code that reads upgraded
                // documents must therefore still expect null lists.
                cfg.AllowNullCollections = true;
                // Lets a null source member produce a null destination member rather than a newly
                // created empty object, so a section that was absent in version 2 stays absent
                // after the upgrade.
                cfg.AllowNullDestinationValues = true;

                // The root pair that Convert maps; every other object is reached from it through
                // the maps below. The source is the version 2 root imported by the using
                // directives, and the target is the fully named version 3 root.
                cfg.CreateMap<EvaluationEntityRoot, Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity
                    .EvaluationEntityRoot>();

                #region ItemEntityBase

                // Both sides are spelled out because the name ItemEntityBase exists in both
                // versions. The Include calls make a member declared as ItemEntityBase map by its
                // runtime type, so an EvaluationEntity, KineticsEntity, PlotEntity or
                // SensorgramEntity stays that subtype in version 3 instead of being cut down to
                // the base. Each included pair also has its own CreateMap further down, and those
                // maps inherit this base map's configuration.
                cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.ItemEntityBase,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.KineticsAffinity.Settings
                            .KineticsEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                            .KineticsEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.PlotEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.PlotEntity>()
                    .Include<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Sensorgram.SensorgramEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.SensorgramEntity>();

                #endregion

                #region Evaluation

                // The evaluation item copies by matching member names. Members declared on its
                // base class are covered through the inherited ItemEntityBase configuration.
                cfg.CreateMap<EvaluationEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntity>();

                #endregion


                #region EvaluationCommon

                #region BlankSubtraction

                // Blank definition keys copy name by name. Like most maps here, this relies on the
                // version 3 type having the same member names, and AssertConfigurationIsValid
                // enforces that at construction.
                cfg.CreateMap<BlankDefinitionTypeKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.BlankSubtraction
                        .BlankDefinitionTypeKeyEntity>();

                // Blank subtraction settings are carried over unchanged. This version 2 type is a
                // different type from KineticsAffinityBlankSubtractionSettingsEntity, which has
                // its own pair in the KineticsAffinity region.
                cfg.CreateMap<BlankSubtractionSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.BlankSubtraction
                        .BlankSubtractionSettingsEntity>();

                #endregion

                #region ChartSettings

                #region ChartCaptionEntity

                cfg.CreateMap<ChartCaptionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
                        .ChartCaptionEntity>();

                #endregion

                #region ChartSettingsEntity

                // Chart settings copy by name. Any member whose type is one of the other
                // registered pairs, such as the caption or color choice types, is converted
                // through that pair instead of being assigned directly.
                cfg.CreateMap<ChartSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
                        .ChartSettingsEntity>();

                #endregion

                // Color choices copy unchanged, with no default injected.
                cfg.CreateMap<ColorByChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.ChartSettings
                        .ColorByChoiceEntity>();

                #endregion

                #region CurveFilter

                // The curve filter maps cover the filter, its sections, the section items and the
                // item keys. Each is a plain name match, apart from the key hierarchy registered
                // below.
                cfg.CreateMap<CurveFilterEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterEntity>();

                cfg.CreateMap<CurveFilterSectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionEntity>();

                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionItemConcentrationsKeyValueEntity>();

                // Section items copy by name. A key held by an item is mapped through the
                // polymorphic key map that follows.
                cfg.CreateMap<CurveFilterSectionItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionItemEntity>();

                // Key entries are polymorphic: a member declared as
                // CurveFilterSectionItemKeyEntity may hold a concentrations, float, integer or
                // string key. The four Include calls make each runtime subtype map to its version
                // 3 counterpart, so the kind of key survives the upgrade. A new key subtype needs
                // both an Include here and its own CreateMap to keep its type.
                cfg.CreateMap<CurveFilterSectionItemKeyEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                            .CurveFilterSectionItemKeyEntity>()
                    .Include<CurveFilterSectionItemConcentrationsKeyEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                            .CurveFilterSectionItemConcentrationsKeyEntity>()
                    .Include<CurveFilterSectionItemFloatKeyEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                            .CurveFilterSectionItemFloatKeyEntity>()
                    .Include<CurveFilterSectionItemIntegerKeyEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                            .CurveFilterSectionItemIntegerKeyEntity>()
                    .Include<CurveFilterSectionItemStringKeyEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                            .CurveFilterSectionItemStringKeyEntity>();

                // First of the four derived key maps named by the Include chain above. Each of
                // them also inherits the base key map's configuration.
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionItemConcentrationsKeyEntity>();

                cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionItemFloatKeyEntity>();

                cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionItemIntegerKeyEntity>();

                cfg.CreateMap<CurveFilterSectionItemStringKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter
                        .CurveFilterSectionItemStringKeyEntity>();

                #endregion

                #region CurveGrouping

                // ConstructUsing creates the version 3 group through its constructor, passing
                // GroupKey and LongGroupKey from the source, instead of using a parameterless
                // constructor. The remaining members are then filled by name matching on the
                // object that was constructed.
                cfg.CreateMap<CurveGroupEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .CurveGroupEntity>().ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));

                // Grouping choices form a two-level hierarchy. This map includes
                // InjectionGroupingChoiceEntity, and that type's own map below includes
                // UserDefinedVariableGroupingChoiceEntity, so a member declared as
                // GroupingChoiceEntity keeps whichever of the three runtime types it holds.
                cfg.CreateMap<GroupingChoiceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                            .GroupingChoiceEntity>()
                    .Include<InjectionGroupingChoiceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                            .InjectionGroupingChoiceEntity>();

                // The grouping entity copies by name. Any grouping choices inside it go through
                // the hierarchy above.
                cfg.CreateMap<GroupingEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .GroupingEntity>();

                // Second level of the grouping choice hierarchy. It is also the map used directly
                // when a member is declared as InjectionGroupingChoiceEntity.
                cfg.CreateMap<InjectionGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .InjectionGroupingChoiceEntity>().Include<UserDefinedVariableGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .UserDefinedVariableGroupingChoiceEntity>();

                // The thumbnail axis, log axis and thumbnail settings pairs are plain name-by-name
                // copies. No Include links them to each other.
                cfg.CreateMap<ThumbnailAxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .ThumbnailAxisSettingsEntity>();

                cfg.CreateMap<ThumbnailLogAxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .ThumbnailLogAxisSettingsEntity>();

                cfg.CreateMap<ThumbnailSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .ThumbnailSettingsEntity>();

                // Leaf of the grouping choice chain. It receives configuration inherited from both
                // parent maps.
                cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping
                        .UserDefinedVariableGroupingChoiceEntity>();

                #endregion

                #region CurveInjection

                // The injection identifier types copy member by member, with no defaults added.
                cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection
                        .InjectionTypeAndIndexAndSubIndexEntity>();

                cfg.CreateMap<InjectionTypeAndIndexEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection
                        .InjectionTypeAndIndexEntity>();

                // Variable and response injections copy by name. Any nested injection keys use the
                // two pairs above.
                cfg.CreateMap<VariableAndResponseInjectionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveInjection
                        .VariableAndResponseInjectionsEntity>();

                #endregion

                #region EvaluationExport

                #region EvaluationExportBaseEntity

                // Export entries are polymorphic across two levels. This base map includes the
                // evaluation item base plus the properties, report point table and solvent
                // correction entries, and the evaluation item base map below includes the
                // kinetics/affinity, plot and sensorgram entries. Together they let a member
                // declared as EvaluationExportBaseEntity keep each entry's concrete type.
                cfg.CreateMap<EvaluationExportBaseEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportBaseEntity>()
                    .Include<EvaluationExportEvaluationItemBaseEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportPropertiesEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportPropertiesEntity>()
                    .Include<EvaluationExportReportPointTableEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportReportPointTableEntity>()
                    .Include<EvaluationExportSolventCorrectionEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportSolventCorrectionEntity>();

                // The export container copies by name. Any member declared with one of the export
                // base types goes through the hierarchy above.
                cfg.CreateMap<EvaluationExportEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportEntity>();

                #endregion

                #region EvaluationExportEvaluationItemBaseEntity

                // Second level of the export hierarchy. Its three included pairs inherit
                // configuration from EvaluationExportBaseEntity through this map as well as from
                // this map itself.
                cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportKineticsAffinityEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportKineticsAffinityEntity>()
                    .Include<EvaluationExportPlotEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportPlotEntity>()
                    .Include<EvaluationExportSensorgramEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportSensorgramEntity>();

                // First of the three leaf export maps. No member is overridden, so all data passes
                // through unchanged.
                cfg.CreateMap<EvaluationExportKineticsAffinityEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportKineticsAffinityEntity>();

                cfg.CreateMap<EvaluationExportPlotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportPlotEntity>();

                cfg.CreateMap<EvaluationExportPropertiesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportPropertiesEntity>();

                cfg.CreateMap<EvaluationExportReportPointTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportReportPointTableEntity>();

                cfg.CreateMap<EvaluationExportSensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportSensorgramEntity>();

                #endregion

                // The group selection entity is not named in either export Include chain and is
                // registered as a standalone pair.
                cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportSettingsGroupSelectionEntity>();

                cfg.CreateMap<EvaluationExportSolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                        .EvaluationExportSolventCorrectionEntity>();

                #endregion

                // Template messages are carried over unchanged by name.
                cfg.CreateMap<EvaluationTemplateMessageEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationTemplate
                        .EvaluationTemplateMessageEntity>();

                #region MarkerAssignment

                // Marker assignments, and the collection that holds them, copy by name.
                cfg.CreateMap<MarkerAssignmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment
                        .MarkerAssignmentEntity>();

                cfg.CreateMap<MarkerAssignmentsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerAssignment
                        .MarkerAssignmentsEntity>();

                #endregion

                #region MarkerDefinitions

                // Marker definitions copy unchanged, with no defaults.
                cfg.CreateMap<MarkerDefinitionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerDefinitions
                        .MarkerDefinitionEntity>();

                cfg.CreateMap<MarkerDefinitionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.MarkerDefinitions
                        .MarkerDefinitionsEntity>();

                #endregion

                #region ReportPointDefinition

                // After the ordinary member copy, the finished version 3 report point definition
                // is passed to ReportPointConverterVersion2To3.AfterMap. Because AfterMap runs
                // once all members are set, that helper sees the complete target object. It
                // receives only the target, not the version 2 source.
                cfg.CreateMap<ReportPointDefinitionEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon
                            .ReportPointDefinition
                            .ReportPointDefinitionEntity>()
                    .AfterMap((source, target) => ReportPointConverterVersion2To3.AfterMap(target));

                #endregion

                #region SensorgramChart

                // Sensorgram chart and its settings copy by name.
                cfg.CreateMap<SensorgramChartEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .SensorgramChartEntity>();

                cfg.CreateMap<SensorgramChartSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .SensorgramChartSettingsEntity>();

                #region Adjustments

                // Adjustment details are polymorphic: injection details and report point details
                // keep their own types when held in a member declared as AdjustmentDetailEntity.
                cfg.CreateMap<AdjustmentDetailEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                            .Adjustments
                            .AdjustmentDetailEntity>()
                    .Include<InjectionDetailEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                            .Adjustments
                            .InjectionDetailEntity>()
                    .Include<ReportPointDetailEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                            .Adjustments
                            .ReportPointDetailEntity>();

                // A single adjustment and the adjustments container both copy by name.
                cfg.CreateMap<AdjustmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .Adjustments
                        .AdjustmentEntity>();

                cfg.CreateMap<AdjustmentsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .Adjustments
                        .AdjustmentsEntity>();

                cfg.CreateMap<InjectionDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .Adjustments
                        .InjectionDetailEntity>();

                cfg.CreateMap<ReportPointDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .Adjustments
                        .ReportPointDetailEntity>();

                // Report point keys get the same post-processing as report point definitions:
                // ReportPointConverterVersion2To3.AfterMap receives the populated target. Because
                // AutoMapper uses this pair wherever the type occurs, every key nested in any
                // mapped object passes through that step.
                cfg.CreateMap<ReportPointKeyEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                            .Adjustments.ReportPointKeyEntity>()
                    .AfterMap((source, target) => ReportPointConverterVersion2To3.AfterMap(target));

                #endregion

                #region ShowReportPointSettings

                // Show-report-point choices and their collection copy by name.
                cfg.CreateMap<ShowReportPointChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .ShowReportPointSettings
                        .ShowReportPointChoiceEntity>();

                cfg.CreateMap<ShowReportPointChoicesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart
                        .ShowReportPointSettings
                        .ShowReportPointChoicesEntity>();

                #endregion

                #endregion

                #region SolventCorrection

                // Solvent correction curves and their container copy by name.
                cfg.CreateMap<SolventCorrectionCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SolventCorrection
                        .SolventCorrectionCurveEntity>();

                cfg.CreateMap<SolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SolventCorrection
                        .SolventCorrectionEntity>();

                #endregion

                #region Table

                // The version 2 sort order of a columns object is discarded. Every mapped
                // ColumnsEntity gets a new list from TableDefaultSortOrder, so each one owns its
                // list and editing one upgraded table's order does not change another's.
                cfg.CreateMap<ColumnsEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.ColumnsEntity>()
                    .ForMember(dest => dest.SortOrder, opts => opts.MapFrom(src => TableDefaultSortOrder()));

                // The sort order entry type moved from the version 2 Plot.CurvePointSource
                // namespace to the version 3 Table namespace, so both sides are spelled out. This
                // pair applies wherever a SortOrderEntity is copied from the source, but not to
                // ColumnsEntity.SortOrder, which is overridden above.
                cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.Plot.CurvePointSource
                        .SortOrderEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

                // Curve sources are the widest hierarchy in this configuration. The included
                // subtypes land in three version 3 namespaces (Table, Plot.CurvePointSource and
                // Sensorgram.CurvePointSource), yet a member declared as CurveSourceEntity still
                // keeps its concrete source kind. Each included pair has its own CreateMap, either
                // in this region or in the Plot and Sensorgram regions.
                cfg.CreateMap<CurveSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .CurveSourceEntity>()
                    .Include<GeneralVariableSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .GeneralVariableSourceEntity>()
                    .Include<InjectVariableSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .InjectVariableSourceEntity>()
                    .Include<ReportPointSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .ReportPointSourceEntity>()
                    .Include<UserDefinedVariableSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .UserDefinedVariableSourceEntity>()
                    .Include<BoundaryValuesSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
                            .BoundaryValuesSourceEntity>()
                    .Include<CurrentXValueSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
                            .CurrentXValueSourceEntity>()
                    .Include<FormulaPointSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
                            .FormulaPointSourceEntity>()
                    .Include<SubtractedCurvesPointSourceEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurvePointSource
                            .SubtractedCurvesPointSourceEntity>();

                // These four table source maps match the first four Include entries above. The
                // remaining four are registered with the Plot and Sensorgram maps.
                cfg.CreateMap<GeneralVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                        .GeneralVariableSourceEntity>();

                cfg.CreateMap<InjectVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                        .InjectVariableSourceEntity>();

                cfg.CreateMap<ReportPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                        .ReportPointSourceEntity>();

                cfg.CreateMap<UserDefinedVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                        .UserDefinedVariableSourceEntity>();

                #endregion

                #region VariableEdit

                // The variable edit entities in this region are all plain name-by-name copies,
                // with no overrides or defaults.
                cfg.CreateMap<ColumnDescriptionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .ColumnDescriptionEntity>();

                cfg.CreateMap<EditedConcentrationUnitEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .EditedConcentrationUnitEntity>();

                cfg.CreateMap<EditedStepEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .EditedStepEntity>();

                cfg.CreateMap<EvaluationPropertiesChipSpotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .EvaluationPropertiesChipSpotEntity>();

                cfg.CreateMap<InjectionDataEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .InjectionDataEditEntity>();

                cfg.CreateMap<InjectionEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .InjectionEditEntity>();

                cfg.CreateMap<StepEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .StepEntity>();

                cfg.CreateMap<VariableEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit
                        .VariableEditEntity>();

                #endregion

                #endregion

                #region KineticsAffinity

                #region BlankSubtraction

                // Kinetics/affinity blank subtraction settings copy unchanged.
                cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.BlankSubtraction
                        .KineticsAffinityBlankSubtractionSettingsEntity>();

                #endregion


                #region FitModels

                // The fit entity, its results and its settings copy by name, with no defaults
                // added.
                cfg.CreateMap<FitEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels
                        .FitEntity>();

                cfg.CreateMap<FitResultsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels
                        .FitResultsEntity>();

                cfg.CreateMap<FitSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels
                        .FitSettingsEntity>();

                #endregion

                #region Parameters

                // Fitted parameter items, fit options and parameter keys copy unchanged.
                cfg.CreateMap<FittedParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                        .FittedParameterItemEntity>();

                cfg.CreateMap<ParameterFitOptionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                        .ParameterFitOptionsEntity>();

                cfg.CreateMap<ParameterKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                        .ParameterKeyEntity>();

                // The report parameter collection itself copies by name. Items inside it use the
                // next map, which forces their Format.
                cfg.CreateMap<ReportParameterCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                        .ReportParameterCollectionEntity>();

                // Every upgraded report parameter gets the display format Fitted. Formats are not
                // taken from the version 2 data.
                cfg.CreateMap<ReportParameterItemEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                            .ReportParameterItemEntity>()
                    .ForMember(dest => dest.Format,
                        opts => opts.MapFrom(src =>
                                     Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity
                                         .FitModels.ParameterFormat.Fitted));

                // Template parameters keep all their data, unlike report parameter items, whose
                // Format is overridden above.
                cfg.CreateMap<TemplateParameterCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                        .TemplateParameterCollectionEntity>();

                cfg.CreateMap<TemplateParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters
                        .TemplateParameterItemEntity>();

                #endregion

                #region ResultTable

                // The result table copies by name. Any column it holds goes through the
                // polymorphic column map below.
                cfg.CreateMap<ResultTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                        .ResultTableEntity>();

                // Result columns are polymorphic: general, inject, parameter definition and
                // quality columns each keep their type. The parameter definition map below adds
                // its own Unit override on top of what it inherits from this base map.
                cfg.CreateMap<ResultColumnEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                            .ResultColumnEntity>()
                    .Include<GeneralResultColumnEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                            .GeneralResultColumnEntity>()
                    .Include<InjectResultColumnEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                            .InjectResultColumnEntity>()
                    .Include<ParameterDefinitionColumnEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                            .ParameterDefinitionColumnEntity>()
                    .Include<QualityResultColumnEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                            .QualityResultColumnEntity>();

                cfg.CreateMap<GeneralResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                        .GeneralResultColumnEntity>();

                cfg.CreateMap<InjectResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                        .InjectResultColumnEntity>();

                // Every upgraded parameter definition column gets an empty Unit, whatever the
                // version 2 column held. The ForMember also counts as a mapping for that
                // destination member during validation.
                cfg.CreateMap<ParameterDefinitionColumnEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                            .ParameterDefinitionColumnEntity>()
                    .ForMember(dest => dest.Unit, opts => opts.MapFrom(src => string.Empty));

                cfg.CreateMap<QualityResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                        .QualityResultColumnEntity>();

                // Result table templates and sort entries copy by name.
                cfg.CreateMap<ResultTableTemplate,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                        .ResultTableTemplate>();

                cfg.CreateMap<SortEntryEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable
                        .SortEntryEntity>();

                #endregion

                #region Settings

                // The kinetics/affinity settings in this region are all straight name-by-name
                // copies.
                cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .AffinityRangeAllSeriesSettingsEntity>();
                cfg.CreateMap<AffinityRangeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .AffinityRangeEntity>();
                cfg.CreateMap<ConstantRmaxEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .ConstantRmaxEntity>();
                cfg.CreateMap<KinCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .KinCurveEntity>();
                // KineticsEntity uses this pair whether it is reached directly or through the
                // ItemEntityBase Include chain.
                cfg.CreateMap<KineticsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .KineticsEntity>();
                cfg.CreateMap<KineticsGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .KineticsGuiStateEntity>();
                cfg.CreateMap<KineticsThumbnailSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .KineticsThumbnailSettingsEntity>();
                cfg.CreateMap<OnOffRateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .OnOffRateEntity>();
                cfg.CreateMap<RangeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .RangeEntity>();
                cfg.CreateMap<SampleChartRangesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .SampleChartRangesEntity>();
                cfg.CreateMap<SampleCurveCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .SampleCurveCollectionEntity>();
                cfg.CreateMap<SeriesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings
                        .SeriesEntity>();

                #endregion


                #endregion

                #region Plot

                // ChByChAxis is never copied from the source. Each upgraded AxisSettingsEntity
                // gets a fresh default from ChByChDefault with AxisSource ReportPoint, and the
                // other axis members copy by name.
                cfg.CreateMap<AxisSettingsEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSettingsEntity>()
                    .ForMember(dest => dest.ChByChAxis, opts => opts.MapFrom(src => ChByChDefault()));

                // Individual axis settings copy by name. ChByChDefault builds its version 3
                // instance directly, so that default does not pass through this map.
                cfg.CreateMap<AxisSettingEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSettingEntity>();

                // Boundaries and single boundaries copy unchanged.
                cfg.CreateMap<BoundariesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.BoundariesEntity>();

                cfg.CreateMap<BoundaryEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.BoundaryEntity>();

                cfg.CreateMap<InjectMetadataVariableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.InjectMetadataVariableEntity>();

                // PlotEntity uses this pair both directly and through the ItemEntityBase Include
                // chain.
                cfg.CreateMap<PlotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.PlotEntity>();

                cfg.CreateMap<PlotGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.PlotGuiStateEntity>();

                cfg.CreateMap<VariableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.VariableEntity>();

                #region CurvePointSource

                // These three point sources are included by the CurveSourceEntity map in the Table
                // region. Registering them here gives that Include a concrete map to resolve to.
                cfg.CreateMap<BoundaryValuesSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
                        .BoundaryValuesSourceEntity>();

                cfg.CreateMap<CurrentXValueSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
                        .CurrentXValueSourceEntity>();

                cfg.CreateMap<FormulaPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource
                        .FormulaPointSourceEntity>();

                #endregion

                #region RankingCutOff

                // Ranking cut-off settings copy by name.
                cfg.CreateMap<RankingEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.RankingCutOff.RankingEntity>();

                #endregion

                #region ReportPointAdjustment

                // The adjusted model base copies unchanged and is not part of any Include chain.
                cfg.CreateMap<AdjustedModelBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                        .AdjustedModelBaseEntity>();

                // ReportPointForView is not matched by name. Instead it is built by passing the
                // source value to ReportPointConverterVersion2To3.MapFrom. ExcludedReportPoints is
                // marked DoNotValidate as a source member.
                cfg.CreateMap<AdjustmentForControlEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                            .AdjustmentForControlEntity>()
                    .ForMember(dest => dest.ReportPointForView, opts => opts.MapFrom(src =>
                                   ReportPointConverterVersion2To3.MapFrom(src.ReportPointForView)))
                    .ForSourceMember(x => x.ExcludedReportPoints, x => x.DoNotValidate());

                cfg.CreateMap<AdjustmentForControlTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                        .AdjustmentForControlTableEntity>();

                // As with the control entity, SelectedReportPoint is produced by
                // ReportPointConverterVersion2To3.MapFrom from the source value. All other row
                // members copy by name.
                cfg.CreateMap<AdjustmentForControlTableRowEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                            .AdjustmentForControlTableRowEntity>()
                    .ForMember(dest => dest.SelectedReportPoint, opts => opts.MapFrom(src =>
                                   ReportPointConverterVersion2To3.MapFrom(src.SelectedReportPoint)));

                // ReportPointForCalculation is converted through
                // ReportPointConverterVersion2To3.MapFrom. The other blank subtraction members
                // copy unchanged.
                cfg.CreateMap<BlankSubtractionEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                            .BlankSubtractionEntity>()
                    .ForMember(dest => dest.ReportPointForCalculation, opts => opts.MapFrom(src =>
                                   ReportPointConverterVersion2To3.MapFrom(src.ReportPointForCalculation)));

                // Blank subtraction tables and their rows copy by name.
                cfg.CreateMap<BlankSubtractionTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                        .BlankSubtractionTableEntity>();

                cfg.CreateMap<BlankSubtractionTableRowEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                        .BlankSubtractionTableRowEntity>();

                // List item control types copy unchanged.
                cfg.CreateMap<ListItemControlTypeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                        .ListItemControlTypeEntity>();

                cfg.CreateMap<ReportPointAdjustmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment
                        .ReportPointAdjustmentEntity>();

                #endregion

                #endregion

                #region Sensorgram

                // Chart tabs copy by name.
                cfg.CreateMap<ChartTabEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.ChartTabEntity>();

                // SensorgramEntity uses this pair both directly and through the ItemEntityBase
                // Include chain.
                cfg.CreateMap<SensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.SensorgramEntity>();

                cfg.CreateMap<SensorgramGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

                #region CurvePointSource

                // Included from the CurveSourceEntity map. Its target lives in the version 3
                // Sensorgram.CurvePointSource namespace rather than in Table.
                cfg.CreateMap<SubtractedCurvesPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurvePointSource
                        .SubtractedCurvesPointSourceEntity>();

                #endregion

                #region CurveSubtraction

                // Curve and cycle subtraction entities copy by name, with no defaults.
                cfg.CreateMap<CurveSubtractionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction
                        .CurveSubtractionEntity>();

                cfg.CreateMap<CycleSubtractionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction
                        .CycleSubtractionEntity>();

                #endregion

                #endregion

                #endregion
            });

            // Throws if any version 3 destination member on any registered map has neither a
            // same-named source member nor explicit configuration. A model change therefore fails
            // when the converter is constructed, instead of showing up later as default-valued
            // data in a converted document.
            config.AssertConfigurationIsValid();
            // Compiles the validated configuration into the mapper that every later Convert call
            // uses.
            _mapper = config.CreateMapper();
        }

        #region Defaults for column changes

        /// <summary>
        /// Builds the default table sort order for upgraded documents. For example, the result is
        /// three entries in this order: RunNumber, then CycleId, then Channel.
        /// Each entry wraps a new GeneralVariableSourceEntity with that VariableType. The list
        /// order is the order written to the document.
        /// </summary>
        private static List<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
            .SortOrderEntity> TableDefaultSortOrder()
        {
            // The Select is lazy: the GeneralVariableSourceEntity objects are created only when
            // ToList below enumerates them. A fresh set is built on every call, so no two upgraded
            // ColumnsEntity objects share sort entries.
            var source =
                new List<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                        .GeneralVariableTypeDal>
                    {
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .GeneralVariableTypeDal.RunNumber,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .GeneralVariableTypeDal.CycleId,
                        Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table
                            .GeneralVariableTypeDal.Channel
                    }
                    .Select(type => new Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon
                        .Table.GeneralVariableSourceEntity
                    {
                        VariableType = type
                    });

            // Wraps each source in its own SortOrderEntity, keeping the input order. ToList
            // produces the concrete List that the ColumnsEntity ForMember assigns.
            return source.Select(x => new Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon
                .Table.SortOrderEntity
            {
                Source = x
            }).ToList();
        }

        /// <summary>
        /// The default channel-by-channel axis uses AxisSource ReportPoint. Every other member keeps
        /// its type default.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSettingEntity ChByChDefault()
        {
            // A new instance is created on every call, so each upgraded AxisSettingsEntity owns
            // its own ChByChAxis object.
            return new Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSettingEntity
            {
                AxisSource = Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSourceDal.ReportPoint
            };
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Public entry point: takes a version 2 root and returns a new version 3 root. All
        /// conversion rules come from the maps registered in the constructor.
        /// </summary>
        public Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot Convert(
            EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The only place the mapper is invoked. The generic target type selects the root pair
        /// registered first in the constructor, and nested objects follow from there through the
        /// other pairs.
        /// </summary>
        private Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot
            MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot>(
                sourceVersionEvaluationEntityRoot);
        }

        #endregion
    }
}
