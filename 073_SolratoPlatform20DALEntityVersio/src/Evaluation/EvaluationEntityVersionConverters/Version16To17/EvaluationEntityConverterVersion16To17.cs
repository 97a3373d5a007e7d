/*
 * Converts a version 16 evaluation entity graph into the matching version 17 graph using one
 * AutoMapper mapper that the constructor builds, validates and keeps. CreateMapperConfiguration
 * registers the root and item maps, then calls one helper per area. All helpers write into the
 * same configuration expression, so an Include in one helper can point to maps declared in
 * another. Convert passes the root to that mapper, which walks the graph and fills members by
 * name. Two steps go beyond name matching: ConvertToTargetEnum translates enum values on curve
 * filter keys, and UpdateAlignments rewrites NoAlignment sensorgram alignments after plot and
 * concentration items are mapped.
 */
using System;
using AutoMapper;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.QualityControl;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version16To17
{
    /// <summary>
    /// After construction the converter holds nothing but its mapper, so one instance can run
    /// Convert on any number of version 16 roots. Each call produces a separate version 17 graph
    /// and leaves the source graph unmodified; the AfterMap hooks only edit targets.
    /// </summary>
    public class EvaluationEntityConverterVersion16To17
    {
        /// <summary>
        /// Built once in the constructor and shared by every Convert call. It holds exactly the
        /// type pairs registered in CreateMapperConfiguration and its helpers. Asking it to map a
        /// version 16 type that has no map there throws at Map time instead of producing a partial
        /// object.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// All configuration work happens here. Any mapping mistake shows up as an exception from
        /// the constructor, before a caller can reach Convert. Each new instance repeats the full
        /// build and validation, so callers that convert many roots can reuse a single instance.
        /// </summary>
        public EvaluationEntityConverterVersion16To17()
        {
            // The configuration is created and validated before the mapper exists, so an invalid
            // set of maps never gives a usable converter.
            var config = CreateMapperConfiguration();
            // Checks every registered map and throws if a destination member has no matching
            // source member and no custom rule. No map here ignores any member, and only the curve
            // filter enum key has a ForMember rule. Every other version 17 property must therefore
            // have a same-named version 16 property. Adding a property to a version 17 type
            // without such a source makes construction fail at this call.
            config.AssertConfigurationIsValid();
            // Only the runtime mapper is kept. The configuration object is discarded once the
            // mapper has been created from it.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Builds everything in one callback: the null-handling switches first, then the root, the
        /// polymorphic item base and EvaluationEntity, then the area helpers. The helpers all
        /// receive the same cfg, and this matters. CurveSourceEntity in the common helper, for
        /// example, lists derived types whose own maps sit in the plot, concentration, epitope
        /// binning and sensorgram helpers.
        /// </summary>
        private static MapperConfiguration CreateMapperConfiguration()
        {
            // A MapperConfiguration cannot take new maps once it is constructed. Every map,
            // including those added by the helper methods, therefore has to be registered inside
            // this single callback.
            return new MapperConfiguration(cfg =>
            {
                // A null collection in the version 16 graph stays null in version 17 instead of
                // becoming an empty collection. Code that reads converted data must still handle
                // null lists the same way it did for version 16 data.
                cfg.AllowNullCollections = true;
                // Null source members map to null destination members instead of to newly built
                // empty objects. A version 16 item with a null sensorgram chart or alignments
                // member therefore has a null counterpart in version 17. The AfterMap hooks for
                // plot and concentration read exactly those members.
                cfg.AllowNullDestinationValues = true;

                // The root map has no custom rules. Each member is filled by name, and nested
                // member types are converted through the maps registered later in this callback
                // and in the helpers.
                cfg.CreateMap<EvaluationEntityRoot, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationEntityRoot>();

                // The Include list makes AutoMapper choose the map by the runtime type of the
                // source object. For example, a member declared as ItemEntityBase that holds a
                // version 16 PlotEntity is mapped with the PlotEntity map. It becomes a version 17
                // PlotEntity, and that map's AfterMap alignment step runs. Each of the six
                // included pairs also has its own CreateMap, either here or in an area helper. A
                // new item kind needs both entries.
                cfg.CreateMap<ItemEntityBase, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationEntity>()
                    .Include<ConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationEntity>()
                    .Include<EpitopeBinningEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningEntity>()
                    .Include<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.SensorgramEntity>();

                // Registered here instead of in a helper. It is also one of the six subtypes that
                // the ItemEntityBase map above dispatches to.
                cfg.CreateMap<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationEntity>();

                // Shared types used by several item kinds, among them the sensorgram chart
                // alignment types that the plot and concentration AfterMap hooks later adjust.
                EvaluationCommonMapperConfiguration(cfg);

                // Each area helper only adds maps to cfg and reads nothing another helper added,
                // so their call order does not change the result. Removing one of these calls
                // would remove maps that the Include lists above and in the common helper rely on.
                SensorgramMapperConfiguration(cfg);
                PlotMapperConfiguration(cfg);
                KineticsAffinityMapperConfiguration(cfg);
                ConcentrationMapperConfiguration(cfg);
                EpitopeBinningMapperConfiguration(cfg);
            });
        }

        /// <summary>
        /// Registers the EvaluationCommon maps shared by the item kinds, grouped by region. Most
        /// are plain by-name maps. There are three kinds of exception: the curve filter enum key,
        /// whose Value goes through ConvertToTargetEnum; the curve group, built through its two-key
        /// constructor; and several polymorphic bases. Those bases name derived types whose maps
        /// live in other helpers.
        /// </summary>
        private static void EvaluationCommonMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            #region BlankSubtraction

            // Blank definition keys and blank subtraction settings copy member by member with no
            // conversion. Their nested member types must themselves have maps somewhere in cfg for
            // validation to pass.
            cfg.CreateMap<BlankDefinitionTypeKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();

            cfg.CreateMap<BlankSubtractionSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

            #endregion

            #region ChartSettings

            // Chart caption, chart settings and color-by choice are plain by-name maps. Any member
            // of these types whose type differs between versions is converted through its own
            // registered map.
            cfg.CreateMap<ChartCaptionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
            cfg.CreateMap<ChartSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
            cfg.CreateMap<ColorByChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

            #endregion

            #region CurveFilter

            // Each curve filter type that appears as a member type needs its own map. AutoMapper
            // meets them one level at a time while walking the filter members and looks up a map
            // for each pair.
            cfg.CreateMap<CurveFilterEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
            cfg.CreateMap<CurveFilterSectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
            cfg.CreateMap<CurveFilterSectionItemEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
            // Keys are polymorphic. A member declared as CurveFilterSectionItemKeyEntity is mapped
            // with the derived map that matches its runtime type: concentrations, float, integer,
            // string or enum key. Configuration on this base map is inherited by the included
            // derived maps, and every included pair is registered just below.
            cfg.CreateMap<CurveFilterSectionItemKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                .Include<CurveFilterSectionItemConcentrationsKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<CurveFilterSectionItemFloatKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                .Include<CurveFilterSectionItemIntegerKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                .Include<CurveFilterSectionItemStringKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                .Include<CurveFilterSectionItemEnumKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();
            // Four of the five key subtypes copy by name. Only the enum key registered last needs
            // a custom rule for its Value.
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
            // The enum key's Value goes through ConvertToTargetEnum instead of being copied as is.
            // For example, a Value holding a version 16 StepPurposeTypeDal member comes out as the
            // version 17 StepPurposeTypeDal value returned by EnumConverter.MapByNameFast. A null
            // Value, or one of an enum type outside the four handled there, makes
            // ConvertToTargetEnum throw, and the whole Convert call fails.
            cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

            #endregion

            #region CurveGrouping

            // AutoMapper uses this factory instead of default construction. The version 17
            // CurveGroupEntity is created by calling its constructor with the source GroupKey and
            // LongGroupKey. The remaining members are then still mapped by name onto the instance
            // the factory returned.
            cfg.CreateMap<CurveGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
            // Grouping choices form two levels of Include. The base lists
            // InjectionGroupingChoiceEntity, and that map in turn lists
            // UserDefinedVariableGroupingChoiceEntity. A new subtype belongs in the Include list
            // of the map for its direct base and also needs its own CreateMap.
            cfg.CreateMap<GroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                .Include<InjectionGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
            cfg.CreateMap<GroupingEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
            cfg.CreateMap<InjectionGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<UserDefinedVariableGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
            // The three thumbnail settings types have separate plain maps and no Include links
            // among them.
            cfg.CreateMap<ThumbnailAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
            cfg.CreateMap<ThumbnailLogAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
            cfg.CreateMap<ThumbnailSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
            cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            #endregion

            #region CurveInjection

            // The four curve injection entities map by name. None has an Include list, so each one
            // converts to its own version 17 counterpart with the same type name.
            cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
            cfg.CreateMap<InjectionTypeAndIndexAndSubInjectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity>();
            cfg.CreateMap<InjectionTypeAndIndexEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
            cfg.CreateMap<VariableAndResponseInjectionsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

            #endregion

            #region Dashboard

            // Dashboard GUI state entries copy by name into the version 17 dashboard type.
            cfg.CreateMap<DashboardElementGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>();

            #endregion

            #region EvaluationExport

            // Export settings form a two-level hierarchy below this top-level export entity. The
            // settings-group selection is mapped separately at the end of the region.
            cfg.CreateMap<EvaluationExportEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
            // The export base lists five subtypes. One of them,
            // EvaluationExportEvaluationItemBaseEntity, is itself a base whose map lists five
            // more. Their names match the concentration, epitope binning, kinetics/affinity, plot
            // and sensorgram item kinds. Every included export type has its own CreateMap below.
            cfg.CreateMap<EvaluationExportBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                .Include<EvaluationExportAuditTrailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                .Include<EvaluationExportEvaluationItemBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportPropertiesEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                .Include<EvaluationExportReportPointTableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                .Include<EvaluationExportSolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            cfg.CreateMap<EvaluationExportAuditTrailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();
            cfg.CreateMap<EvaluationExportPropertiesEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
            cfg.CreateMap<EvaluationExportReportPointTableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
            cfg.CreateMap<EvaluationExportSolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            // The second Include level for exports. The item-kind export types dispatch from here,
            // and this map is itself reached through the export base map above.
            cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>()
                .Include<EvaluationExportEpitopeBinningEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>()
                .Include<EvaluationExportKineticsAffinityEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                .Include<EvaluationExportPlotEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                .Include<EvaluationExportSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            cfg.CreateMap<EvaluationExportConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
            cfg.CreateMap<EvaluationExportEpitopeBinningEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>();
            cfg.CreateMap<EvaluationExportKineticsAffinityEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
            cfg.CreateMap<EvaluationExportPlotEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
            cfg.CreateMap<EvaluationExportSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

            #endregion

            #region EvaluationTemplate

            // Template messages have no subtypes and copy by name.
            cfg.CreateMap<EvaluationTemplateMessageEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

            #endregion

            #region MarkerAssignment

            // Singular and plural marker assignment types are registered separately. AutoMapper
            // needs a map for each type pair it meets while walking members, so both levels must
            // exist. The marker definitions region below follows the same pattern.
            cfg.CreateMap<MarkerAssignmentEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
            cfg.CreateMap<MarkerAssignmentsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

            #endregion

            #region MarkerDefinitions

            cfg.CreateMap<MarkerDefinitionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
            cfg.CreateMap<MarkerDefinitionsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

            #endregion

            #region ReportPointDefinition

            // Report point definitions copy by name into the version 17 type.
            cfg.CreateMap<ReportPointDefinitionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

            #endregion

            #region SensorgramChart

            // Plain maps for the sensorgram chart types. The plot and concentration AfterMap hooks
            // reach an AlignmentsEntity through a chart member of the mapped item. They run after
            // these nested maps have filled it in.
            cfg.CreateMap<SensorgramChartEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
            cfg.CreateMap<SensorgramChartSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

            // Alignment details are polymorphic. Injection-based and report-point-based details
            // keep their derived version 17 type when held through a member declared as the base.
            // For NoAlignment selections, UpdateAlignments later discards whatever detail this
            // mapping put into SelectedAlignmentDetailEntity.
            cfg.CreateMap<AlignmentDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                .Include<InjectionDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                .Include<ReportPointDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            // AlignmentEntity and AlignmentsEntity first copy every member by name. For plot and
            // concentration items, UpdateAlignments then replaces the x-axis and y-axis-zero
            // selections whose type is NoAlignment. Whatever this map copied into those two
            // objects is lost in that case.
            cfg.CreateMap<AlignmentEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();
            cfg.CreateMap<AlignmentsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();
            cfg.CreateMap<InjectionDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
            cfg.CreateMap<ReportPointDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            cfg.CreateMap<ReportPointKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();

            // Show-report-point choice types, singular and plural, copy by name.
            cfg.CreateMap<ShowReportPointChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
            cfg.CreateMap<ShowReportPointChoicesEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

            #endregion

            #region SolventCorrection

            // Solvent correction curve and settings copy by name.
            cfg.CreateMap<SolventCorrectionCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
            cfg.CreateMap<SolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

            #endregion

            #region Table

            // Table columns and sort order copy by name. The column source hierarchy follows.
            cfg.CreateMap<ColumnsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
            cfg.CreateMap<SortOrderEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

            // CurveSourceEntity has the widest hierarchy here: sixteen subtypes from the Table,
            // Plot, Concentration, EpitopeBinning and Sensorgram namespaces. Only the four Table
            // maps follow in this region. The others are registered in the plot, concentration,
            // epitope binning and sensorgram helpers. Removing or renaming a map there affects how
            // table column sources dispatch from this base.
            cfg.CreateMap<CurveSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                .Include<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                .Include<ConcentrationColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                .Include<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                .Include<Ec50ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                .Include<Ec50SettingColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                .Include<EpitopeBinningColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<EpitopeBinningHeatMapColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>()
                .Include<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                .Include<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                .Include<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                .Include<NormalizedCurveAnalysisSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                .Include<PlaResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                .Include<PlaSettingsColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                .Include<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                .Include<SubtractionCurvePointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>()
                .Include<UserDefinedVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();
            // The four Table-namespace column sources from the Include list above. Each copies by
            // name.
            cfg.CreateMap<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
            cfg.CreateMap<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
            cfg.CreateMap<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
            cfg.CreateMap<UserDefinedVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

            #endregion

            #region VariableEdit

            // Variable edit types. Each appears as a member type somewhere in the graph, so each
            // needs its own pair, even though all nine are plain by-name maps.
            cfg.CreateMap<ColumnDescriptionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();

            cfg.CreateMap<EditedConcentrationUnitEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
            cfg.CreateMap<EditedStepEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
            cfg.CreateMap<EvaluationPropertiesChipSpotEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
            cfg.CreateMap<InjectionDataEditEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
            cfg.CreateMap<InjectionEditEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
            cfg.CreateMap<StepEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
            cfg.CreateMap<VariableEditEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
            cfg.CreateMap<UserDefinedVariableColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            #endregion

            #region RemoveRanges

            // Remove-range types for charts, curves and curve sets copy by name.
            cfg.CreateMap<ChartRangesEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
            cfg.CreateMap<RangeEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
            cfg.CreateMap<RemoveRangesCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();
            cfg.CreateMap<RemoveRangesCurveSetEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();

            #endregion

            #region Expressions

            // Expression hierarchy. The base lists four subtypes, and the ExpressionEntity map
            // repeats FourParameterExpressionEntity and SecondDegreePolynomialEntity. Those two
            // therefore reach their derived maps whether a member is declared as
            // ExpressionBaseEntity or as ExpressionEntity.
            cfg.CreateMap<ExpressionBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                .Include<ExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<LinearRegressionExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                .Include<FourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<SecondDegreePolynomialEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
            cfg.CreateMap<ExpressionBoundsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();
            cfg.CreateMap <ExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<FourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<SecondDegreePolynomialEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
            // The message and fit-type Dal types get ordinary CreateMap pairs like the entity
            // types around them.
            cfg.CreateMap<ExpressionMessageDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();
            cfg.CreateMap<ExpressionParameterEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();
            cfg.CreateMap<FourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();
            cfg.CreateMap<LinearRegressionExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();
            cfg.CreateMap<ParameterFitTypeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();
            cfg.CreateMap<SecondDegreePolynomialEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            // The custom expression subtypes are registered before the map that includes them.
            // Order inside cfg does not affect how Include finds them.
            cfg.CreateMap<CustomLinearRegressionExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>();
            cfg.CreateMap<ExponentialFourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>();
            cfg.CreateMap<StandardFourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            // CustomExpressionEntity lists its three subtypes. Neither the ExpressionBaseEntity
            // map nor the ExpressionEntity map lists CustomExpressionEntity or any of these three.
            cfg.CreateMap<CustomExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity>()
                .Include<CustomLinearRegressionExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>()
                .Include<ExponentialFourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>()
                .Include<StandardFourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();
            // Parameter name-value pairs copy by name.
            cfg.CreateMap<ExpressionParameterNameValuePairEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity>();

            #endregion

            #region ReportTool

            // Report tool and its method preview types copy by name. The preview section and
            // parameter levels each need their own map for nested members.
            cfg.CreateMap<ReportToolEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity>();
            cfg.CreateMap<ReportToolMethodPreviewEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity>();
            cfg.CreateMap<ReportToolMethodPreviewSectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>();
            cfg.CreateMap<ReportToolMethodPreviewParameterEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity>();

            #endregion
        }

        /// <summary>
        /// Plot item maps: axis settings, boundaries, curve analysis with its Ec50 and Pla
        /// variants, point sources, ranking and report point adjustment. Only the PlotEntity map
        /// has extra logic.
        /// </summary>
        private static void PlotMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<AxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.AxisSettingsEntity>();
            cfg.CreateMap<AxisSettingEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.AxisSettingEntity>();
            cfg.CreateMap<BoundariesEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.BoundariesEntity>();
            cfg.CreateMap<BoundaryEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.BoundaryEntity>();
            cfg.CreateMap<InjectMetadataVariableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.InjectMetadataVariableEntity>();

            // AfterMap runs after the whole version 17 PlotEntity, including its nested sensorgram
            // chart, has been mapped, and then normalises alignments. It also runs when a plot is
            // reached through the ItemEntityBase Include, because that dispatch uses this map. The
            // source argument is not used.
            cfg.CreateMap<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.PlotEntity>()
                .AfterMap((source, target) => UpdatePlotAlignments(target));

            // Curve analysis curves and models each dispatch to Ec50 and Pla subtypes. Every
            // subtype also has a plain map further down in this method.
            cfg.CreateMap<CurveAnalysisCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                .Include<Ec50CurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                .Include<PlaCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<CurveAnalysisModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                .Include<PlaModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                .Include<Ec50ModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            cfg.CreateMap<CurveAnalysisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();
            cfg.CreateMap<Ec50CurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();
            cfg.CreateMap<Ec50GroupEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();
            cfg.CreateMap<Ec50ModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            // Several of these column entities are also CurveSourceEntity subtypes listed in the
            // common helper. That Include only works because their maps are registered here in the
            // same cfg.
            cfg.CreateMap<Ec50ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();
            cfg.CreateMap<Ec50ResultModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();
            cfg.CreateMap<Ec50SettingColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();
            cfg.CreateMap<PlaCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<PlaModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();
            cfg.CreateMap<PlaResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();
            cfg.CreateMap<PlaResultModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();
            cfg.CreateMap<PlaSettingsColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();
            cfg.CreateMap<PlaSettingsModelEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();
            // Another CurveSourceEntity subtype whose map lives in this helper rather than in the
            // Table region that includes it.
            cfg.CreateMap<NormalizedCurveAnalysisSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();

            cfg.CreateMap<RightAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.RightAxisSettingsEntity>();
            cfg.CreateMap<PlotGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.PlotGuiStateEntity>();
            cfg.CreateMap<VariableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.VariableEntity>();
            // Both the imported version 16 Plot namespace and the KineticsAffinity.Settings
            // namespace contain a type named DataLabelsEntity. Both sides are therefore fully
            // qualified here, and the kinetics helper does the same for its variant.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.DataLabelsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.DataLabelsEntity>();

            // Point sources that the CurveSourceEntity base in the common helper dispatches to.
            cfg.CreateMap<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
            cfg.CreateMap<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
            cfg.CreateMap<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();

            // Ranking cut-off settings copy by name.
            cfg.CreateMap<RankingEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.RankingCutOff.RankingEntity>();

            // Report point adjustment types copy by name. They cover control adjustment and blank
            // subtraction, each with a table and table-row type.
            cfg.CreateMap<AdjustedModelBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
            cfg.CreateMap<AdjustmentForControlEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
            cfg.CreateMap<AdjustmentForControlTableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
            cfg.CreateMap<AdjustmentForControlTableRowEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
            cfg.CreateMap<BlankSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
            cfg.CreateMap<BlankSubtractionTableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
            cfg.CreateMap<BlankSubtractionTableRowEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
            cfg.CreateMap<ListItemControlTypeEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
            cfg.CreateMap<ReportPointAdjustmentEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
        }

        /// <summary>
        /// Sensorgram item maps plus the curve subtraction types. SubtractionCurvePointSourceEntity
        /// here supplies the sensorgram subtype of CurveSourceEntity.
        /// </summary>
        private static void SensorgramMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            cfg.CreateMap<ChartTabEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.ChartTabEntity>();
            // SensorgramEntity gets no AfterMap, so UpdateAlignments does not run for sensorgram
            // items.
            cfg.CreateMap<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.SensorgramEntity>();
            cfg.CreateMap<SensorgramGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

            cfg.CreateMap<SubtractionCurvePointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();

            // These types live in the EvaluationCommon.CurveSubtraction namespace but are
            // registered here. All helpers share cfg, so where a map is placed has no effect on
            // lookups.
            cfg.CreateMap<CurveSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity>();
            cfg.CreateMap<CycleSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity>();
        }

        /// <summary>
        /// Kinetics/affinity maps grouped by region. All are plain by-name maps except the result
        /// column base, which dispatches to six subtypes.
        /// </summary>
        private static void KineticsAffinityMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            #region BlankSubtraction

            cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

            #endregion

            #region FitModels

            // Fit entities, results, settings, missing parameters and UValue results copy by name.
            cfg.CreateMap<FitEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
            cfg.CreateMap<FitResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
            cfg.CreateMap<FitSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
            cfg.CreateMap<MissingParametersEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();
            cfg.CreateMap<UValueResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();

            #endregion

            #region Parameter

            // Fitted, report and template parameter types copy by name. Collection and item types
            // are registered as separate pairs.
            cfg.CreateMap<FittedParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();

            cfg.CreateMap<ParameterEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();
            cfg.CreateMap<ParameterFitOptionsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
            cfg.CreateMap<ParameterIdentifierEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();
            cfg.CreateMap<ReportParameterCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
            cfg.CreateMap<ReportParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
            cfg.CreateMap<TemplateParameterCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
            cfg.CreateMap<TemplateParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

            #endregion

            #region QualityControl

            // Quality control results copy by name.
            cfg.CreateMap<QualityControlResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity>();

            #endregion

            #region ResultTable

            cfg.CreateMap<ResultTableEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();

            // Result columns are polymorphic. A member declared as ResultColumnEntity keeps its
            // general, inject, parameter definition, quality, UValue or user-defined-variable
            // subtype after conversion. All six subtypes have their own maps just below.
            cfg.CreateMap<ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                .Include<GeneralResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                .Include<InjectResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                .Include<ParameterDefinitionColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                .Include<QualityResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                .Include<UValueColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>()
                .Include<UserDefinedVariableResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
            cfg.CreateMap<GeneralResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
            cfg.CreateMap<InjectResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
            cfg.CreateMap<ParameterDefinitionColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
            cfg.CreateMap<QualityResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
            cfg.CreateMap<UValueColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>();
            cfg.CreateMap<UserDefinedVariableResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

            // Result table templates and sort entries copy by name.
            cfg.CreateMap<ResultTableTemplate, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
            cfg.CreateMap<SortEntryEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

            #endregion

            #region Settings

            // Kinetics settings types copy by name. DataLabelsEntity is fully qualified for the
            // same name clash as in the plot helper.
            cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
            cfg.CreateMap<AffinityRangeEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
            cfg.CreateMap<ConstantRmaxEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();
            cfg.CreateMap<KinCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
            // Unlike PlotEntity and ConcentrationEntity, KineticsEntity gets no AfterMap.
            // UpdateAlignments therefore never runs for kinetics items, whatever alignment data
            // they carry.
            cfg.CreateMap<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();
            cfg.CreateMap<KineticsGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
            cfg.CreateMap<KineticsThumbnailSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
            cfg.CreateMap<OnOffRateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
            cfg.CreateMap<SampleCurveCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
            cfg.CreateMap<SeriesEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.Settings.SeriesEntity>();

            #endregion
        }

        /// <summary>
        /// Concentration maps. Only the ConcentrationEntity map has extra logic; the calibration,
        /// normalization, grouping, value and point types all copy by name.
        /// </summary>
        private static void ConcentrationMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // Same pattern as PlotEntity: the alignment step runs after the whole concentration
            // item is mapped, including when it is reached through ItemEntityBase. The chart
            // member it reads is named SensorgramChart here, not SensorgramChartEntity as on the
            // plot, so the two hooks stay separate.
            cfg.CreateMap<ConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationEntity>()
                .AfterMap((source, target) => UpdateConcentrationAlignments(target));

            cfg.CreateMap<CalibrationCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.CalibrationCurveEntity>();
            // The calibration, grouping and value Dal types get ordinary CreateMap pairs among the
            // entity maps.
            cfg.CreateMap<CalibrationCurveTypeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.CalibrationCurveTypeDal>();
            cfg.CreateMap<CalibrationExpressionTypeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.CalibrationExpressionTypeDal>();
            cfg.CreateMap<CalibrationTrendCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.CalibrationTrendCurveEntity>();
            cfg.CreateMap<CalibrationTrendEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.CalibrationTrendEntity>();
            cfg.CreateMap<CalibrationTrendTypeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.CalibrationTrendTypeDal>();
            cfg.CreateMap<ChannelNormalizationEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ChannelNormalizationEntity>();
            cfg.CreateMap<ChannelNormalizationFactorEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();
            cfg.CreateMap<ConcentrationChartEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationChartEntity>();
            // This column source is the concentration subtype that CurveSourceEntity in the common
            // helper dispatches to.
            cfg.CreateMap<ConcentrationColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();
            cfg.CreateMap<ConcentrationGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationGroupEntity>();
            cfg.CreateMap<ConcentrationGroupingModeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationGroupingModeDal>();
            cfg.CreateMap<ConcentrationGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationGuiStateEntity>();
            cfg.CreateMap<ConcentrationValueEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationValueEntity>();
            cfg.CreateMap<ConcentrationValueTypeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationValueTypeDal>();
            cfg.CreateMap<MeasuredValueTypeDal, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.MeasuredValueTypeDal>();
            cfg.CreateMap<PointEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.PointEntity>();
            cfg.CreateMap<PointResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.PointResultsEntity>();
            cfg.CreateMap<TrendPointEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.TrendPointEntity>();
        }

        /// <summary>
        /// Epitope binning maps: curve subtraction, assignable injections, bin chart and settings,
        /// heat map, sensorgram groups and GUI state. All copy by name.
        /// </summary>
        private static void EpitopeBinningMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // BlankInjectionEntity and EpitopeBinningCurveSubtractionEntity come from the
            // EpitopeBinning.CurveSubtraction namespace, which is separate from the common
            // CurveSubtraction types mapped in the sensorgram helper.
            cfg.CreateMap<BlankInjectionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity>();
            cfg.CreateMap<EpitopeBinningCurveSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity>();
            cfg.CreateMap<EpitopeBinningAssignableInjectionsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity>();
            cfg.CreateMap<EpitopeBinningBinChartEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity>();
            cfg.CreateMap<EpitopeBinningBinSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity>();
            // The two epitope binning column sources are CurveSourceEntity subtypes included from
            // the common Table region.
            cfg.CreateMap<EpitopeBinningColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>();
            cfg.CreateMap<EpitopeBinningHeatMapColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();
            cfg.CreateMap<EpitopeBinningEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningEntity>();
            cfg.CreateMap<EpitopeBinningGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity>();
            cfg.CreateMap<EpitopeBinningHeatMapEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity>();
            cfg.CreateMap<EpitopeBinningSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity>();
            cfg.CreateMap<EpitopeBinningSensorgramGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity>();
        }

        /// <summary>
        /// Public entry point. It returns a new version 17 root built from the given version 16
        /// root and leaves the source untouched. Any exception from the mapping, such as an
        /// unsupported curve filter enum, propagates to the caller. Nothing is caught here.
        /// </summary>
        public Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationEntityRoot Convert(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Delegates entirely; all conversion behaviour lives in the mapper configuration.
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Thin wrapper that keeps the public method free of AutoMapper calls.
        /// </summary>
        private Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // AutoMapper picks the map from the runtime type of the argument and this destination
            // type. It creates a fresh version 17 root instead of filling an existing one.
            return _mapper.Map<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Only the curve filter enum key's Value rule calls this. The type tests run in order, and
        /// the first match wins. Each branch unboxes the value to its concrete version 16 enum
        /// type, then passes it to EnumConverter.MapByNameFast with the version 17 enum of the same
        /// name as the type argument. The result is returned as a boxed Enum.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // The is-test also guards the cast that follows, so the unboxing cannot fail.
            if (src is FlowCellTypeDal)
            {
                var enumValue = (FlowCellTypeDal) src;
                return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(enumValue);
            }

            // The remaining branches repeat the same shape for ControlTypeDal, SensorgramTypeDal
            // and StepPurposeTypeDal. A fifth enum kind used in filter keys needs its own branch
            // here; otherwise its values reach the throw at the end.
            if (src is ControlTypeDal)
            {
                var enumValue = (ControlTypeDal)src;
                return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(enumValue);
            }

            if (src is SensorgramTypeDal)
            {
                var enumValue = (SensorgramTypeDal)src;
                return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(enumValue);
            }

            if (src is StepPurposeTypeDal)
            {
                var enumValue = (StepPurposeTypeDal)src;
                return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(enumValue);
            }

            // Reached by any enum type not tested above, and also by a null src, because every
            // is-test is false for null. The exception stops the whole Convert call, since the
            // mapper does not swallow it.
            throw new ArgumentException("not supported enum", nameof(src));
        }

        #region Plot

        /// <summary>
        /// Runs from the PlotEntity AfterMap with the fully mapped version 17 plot.
        /// </summary>
        private static void UpdatePlotAlignments(Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.PlotEntity target)
        {
            // Expects the plot's SensorgramChartEntity and its AlignmentsEntity to be non-null.
            // Because null source members stay null, a version 16 plot without them produces nulls
            // here that this chain dereferences.
            UpdateAlignments(target.SensorgramChartEntity.AlignmentsEntity);
        }

        #endregion

        #region Concentration

        /// <summary>
        /// Runs from the ConcentrationEntity AfterMap with the fully mapped version 17
        /// concentration item.
        /// </summary>
        private static void UpdateConcentrationAlignments(Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration.ConcentrationEntity target)
        {
            // Same requirement as for plots: the SensorgramChart member and its AlignmentsEntity
            // must be non-null on the mapped target.
            UpdateAlignments(target.SensorgramChart.AlignmentsEntity);
        }

        #endregion

        /// <summary>
        /// Checks the x-axis selection and the y-axis-zero selection independently; either, both or
        /// neither may be replaced. Selections of any other alignment type are left exactly as the
        /// mapper produced them. Other members of AlignmentsEntity are not touched.
        /// </summary>
        private static void UpdateAlignments(Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity target)
        {
            // The comparison reads AlignmentType, so SelectedXAxisAlignment must be non-null at
            // this point.
            if (target.SelectedXAxisAlignment.AlignmentType == Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.NoAlignment)
            {
                // Replaces the mapped object instead of editing it. The new AlignmentEntity has
                // only AlignmentType and a null detail set, so every other member takes the value
                // AlignmentEntity's initializers give. Example: a version 16 x-axis selection of
                // NoAlignment that still held a report point detail converts to NoAlignment with
                // no detail.
                target.SelectedXAxisAlignment = new Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity
                                                    {
                                                        AlignmentType = Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.NoAlignment,
                                                        SelectedAlignmentDetailEntity = null
                                                    };
            }

            // The same rule for the y-axis zero selection, which also must be non-null for the
            // comparison.
            if (target.SelectedYAxisAlignmentZero.AlignmentType == Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.NoAlignment)
            {
                // A fresh instance again, with NoAlignment and a null detail. Anything else the
                // mapper copied into the old y-axis-zero selection is discarded.
                target.SelectedYAxisAlignmentZero = new Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity
                                                        {
                                                            AlignmentType = Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.NoAlignment,
                                                            SelectedAlignmentDetailEntity = null
                                                        };
            }
        }
    }
}
