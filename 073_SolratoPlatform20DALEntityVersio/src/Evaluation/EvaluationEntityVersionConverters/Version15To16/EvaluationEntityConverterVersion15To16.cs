/*
 * Converts a version 15 evaluation entity tree into the matching version 16 tree with AutoMapper.
 * The constructor builds one MapperConfiguration, validates it and keeps the resulting IMapper in
 * a field. That configuration holds the root map, the ItemEntityBase hierarchy and six static
 * helpers; each helper registers the map pairs for one area: common parts, sensorgram, plot,
 * kinetics/affinity, concentration or epitope binning. Convert hands the root to that mapper,
 * which walks the whole object graph and picks derived maps through the Include declarations.
 * Nearly every pair maps members by name; the only custom rules are the CurveGroupEntity
 * constructor and the enum-key Value conversion through ConvertToTargetEnum.
 */
using AutoMapper;

using System;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version15To16
{
    /// <summary>
    /// Its only state is the mapper, which is fixed once the constructor has run. Convert only
    /// reads it, so one instance can serve any number of conversions. Each new instance repeats the
    /// full configuration build and validation.
    /// </summary>
    public class EvaluationEntityConverterVersion15To16
    {
        /// <summary>
        /// Assigned once in the constructor from the validated configuration and afterwards only
        /// read, by MapEvalEntityRootSourceToTarget.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Validation comes before the mapper is created, so a configuration error surfaces as an
        /// exception here and not during a later Convert call. If validation throws, construction
        /// fails and no instance exists, so a caller never holds a converter whose mapper skipped
        /// the check.
        /// </summary>
        public EvaluationEntityConverterVersion15To16()
        {
            var mapperConfig = CreateMapperConfiguration();
            // AssertConfigurationIsValid throws when a version 16 destination member has neither a
            // matching version 15 member nor a rule that fills it. Adding a property to a version
            // 16 type without a matching source property or a ForMember rule therefore makes this
            // constructor throw.
            mapperConfig.AssertConfigurationIsValid();

            // The mapper comes from the same configuration object that was just validated, so the
            // maps it runs are exactly the ones checked above.
            _mapper = mapperConfig.CreateMapper();
        }

        /// <summary>
        /// Registers every version 15 to version 16 map pair on one configuration expression. The
        /// root, the ItemEntityBase hierarchy and EvaluationEntity are declared inline. The rest
        /// comes from six helpers that receive the same cfg, so an Include declared in one helper
        /// can name a derived map that another helper creates.
        /// </summary>
        private static MapperConfiguration CreateMapperConfiguration()
        {
            // MapperConfiguration runs this lambda while it is being constructed. Every CreateMap
            // call inside it, including those made by the helpers, is collected before the
            // configuration is finished.
            return new MapperConfiguration(
                cfg =>
                {
                    // With AllowNullCollections set, a null collection in a version 15 entity
                    // stays null in the version 16 entity and is not replaced by an empty
                    // collection. The converted tree therefore keeps the difference between an
                    // absent list and an empty one.
                    cfg.AllowNullCollections = true;
                    // Lets a null source member give a null destination member rather than a newly
                    // constructed default object, so nulls in the old tree stay nulls in the new
                    // one.
                    cfg.AllowNullDestinationValues = true;

                    // EvaluationEntityRoot
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot,
                            Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationEntityRoot>();

                    // EvaluationCommon ItemEntityBase
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ItemEntityBase,
                        Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ItemEntityBase>()
                        .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntity,
                             Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationEntity>()
                        .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationEntity,
                             Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationEntity>()
                        .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningEntity,
                             Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningEntity>()
                        .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsEntity,
                             Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                        .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotEntity,
                             Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.PlotEntity>()
                        .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramEntity,
                             Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.SensorgramEntity>();
                    // EvaluationEntity is one of six types included under ItemEntityBase above,
                    // and an Include only points at a derived map, so this separate CreateMap has
                    // to exist. When a member typed as ItemEntityBase holds one of these derived
                    // instances, the Include makes AutoMapper use the derived map and create the
                    // matching version 16 subclass, not a bare base object. The other five derived
                    // maps come from the helpers called below.
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationEntity>();

                    // The helpers share cfg and their calling order does not matter, because
                    // Include references are resolved when the configuration is built, not at each
                    // CreateMap call. Dropping any one of them leaves the Includes that name its
                    // types without a target map, and constructing the converter then fails.
                    EvaluationCommonMapperConfiguration(cfg);
                    // The sensorgram helper supplies SensorgramEntity for the ItemEntityBase
                    // Include and SubtractionCurvePointSourceEntity, which CurveSourceEntity in
                    // EvaluationCommonMapperConfiguration lists as a derived type.
                    SensorgramMapperConfiguration(cfg);
                    // The plot helper supplies PlotEntity for the ItemEntityBase hierarchy. It
                    // also supplies most CurveSourceEntity derived types: boundary values, current
                    // X value, formula, normalized curve analysis, and the Ec50 and Pla column
                    // types.
                    PlotMapperConfiguration(cfg);
                    // The kinetics helper supplies KineticsEntity, another ItemEntityBase derived
                    // type, plus the fit, parameter, quality control, result table and settings
                    // maps.
                    KineticsAffinityMapperConfiguration(cfg);
                    // The concentration helper supplies ConcentrationEntity for ItemEntityBase and
                    // ConcentrationColumnSourceEntity for CurveSourceEntity.
                    ConcentrationMapperConfiguration(cfg);
                    // The epitope binning helper supplies EpitopeBinningEntity for ItemEntityBase
                    // and the two column source types that CurveSourceEntity includes.
                    EpitopeBinningMapperConfiguration(cfg);
                });
        }

        /// <summary>
        /// Registers the maps for the shared EvaluationCommon types, grouped by the sub-namespace
        /// named in each section comment. It declares inheritance roots used across areas, such as
        /// CurveSourceEntity, CurveFilterSectionItemKeyEntity, EvaluationExportBaseEntity and
        /// ExpressionBaseEntity. It also holds the only two maps with custom rules: the enum-valued
        /// curve filter key and the CurveGroupEntity constructor.
        /// </summary>
        private static void EvaluationCommonMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // Evaluation - Common - BlankSubtraction
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
            // Both blank subtraction types are plain pairs with no overrides, so every version 16
            // member must find a matching version 15 member or validation in the constructor
            // fails.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

            // Evaluation - Common - ChartSettings
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
            // Chart settings need their own pairs even though nothing is customised: AutoMapper
            // builds each nested version 16 object from its version 15 counterpart only when a map
            // for that type pair is registered.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
            // ColorByChoiceEntity sits next to the chart settings as an independent pair; it is
            // neither a base nor a derived type in any Include.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

            // Evaluation - Common - CurveFilter
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
            // The curve filter section and its items are plain name-based pairs; only the key
            // types below form a hierarchy.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
            // The concentrations key-value entity is mapped on its own and is not among the
            // derived types of the key base map below.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
            // The section item is converted by name; a key it holds, if typed as the key base, is
            // routed through the Includes that follow.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
            // The base key map lists five derived key types. If a member typed as the base key
            // holds a version 15 CurveFilterSectionItemIntegerKeyEntity, the Include sends it to
            // the integer key map. The result is a version 16 integer key, not a base key with the
            // integer members dropped. Each derived type still needs its own CreateMap, and those
            // follow.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();
            // These are the derived maps for the five key types. Each inherits any configuration
            // of the base key map through the Include, and the first four add nothing of their
            // own.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
            // The enum key is the one key type with a custom rule: its Value is not copied but
            // passed through ConvertToTargetEnum, which returns the version 16 enum of the same
            // kind. The runtime type of src.Value chooses the branch there. A Value whose enum
            // type has no branch, or a null Value, ends in an ArgumentException that aborts the
            // mapping.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                .ForMember(dest => dest.Value,
                    opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

            // Evaluation - Common - CurveGrouping
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
            // The CurveGroupEntity map just above builds its target through the two-argument
            // constructor from GroupKey and LongGroupKey, and AutoMapper still fills the remaining
            // members by name afterwards. The grouping choices form a three-level chain: this base
            // includes InjectionGroupingChoiceEntity, and that type's map includes
            // UserDefinedVariableGroupingChoiceEntity. A user-defined variable choice held as a
            // GroupingChoiceEntity passes both Includes and arrives as the version 16 user-defined
            // variable choice.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
            // GroupingEntity lies outside the choice chain and is mapped by name.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
            // This map is both a derived map of GroupingChoiceEntity and a base map for
            // UserDefinedVariableGroupingChoiceEntity. Removing it would break the routing at both
            // levels.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
            // Thumbnail axis, log axis and overall thumbnail settings are three independent pairs;
            // no Include links them.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
            // Last level of the grouping choice chain, needed as the target of the Include in the
            // InjectionGroupingChoiceEntity map above.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            // Evaluation - Common - CurveInjection
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity>();
            // The injection identifier types are separate pairs with no Include between them, each
            // converted by member name.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
            // VariableAndResponseInjectionsEntity is mapped like the identifier types; any of
            // those identifiers it holds as members use the pairs registered just above.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

            // Evaluation - Common - Dashboard
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>();

            // Evaluation - Common - EvaluationExport
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
            // Export entities form a two-level hierarchy. This base includes four leaf types plus
            // EvaluationExportEvaluationItemBaseEntity, whose own map below includes the five
            // exports for the item types. A version 15 EvaluationExportPlotEntity held in a
            // base-typed member passes both Includes and becomes a version 16
            // EvaluationExportPlotEntity. EvaluationExportEntity above is a separate pair, not
            // part of this hierarchy.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            // These are the derived maps for the four leaf exports included by the base map; each
            // must exist for the Include above to have a target.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
            // Middle level of the export hierarchy. This map is included by
            // EvaluationExportBaseEntity and in turn includes the concentration, epitope binning,
            // kinetics/affinity, plot and sensorgram exports mapped next.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            // These are the leaf maps for the middle export level. Each is reached from either
            // export base map when the runtime source has the matching type.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEpitopeBinningEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
            // The group selection settings are outside the export hierarchy and are mapped on
            // their own.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

            // Evaluation - Common - EvaluationTemplate
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

            // Evaluation - Common - MarkerAssignment
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
            // The assignments container and the single assignment are separate pairs with no
            // overrides, so each version 16 member needs a matching version 15 member.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

            // Evaluation - Common - MarkerDefinitions
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
            // Marker definitions follow the same pattern as the assignments: one pair for the
            // single definition and one for the container.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

            // Evaluation - Common - ReportPointDefinition
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

            // Evaluation - Common - SensorgramChart
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
            // Chart and chart settings are plain pairs; their alignment and report-point parts are
            // registered in the two sections below.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

            // Evaluation - Common - SensorgramChart - Alignments
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            // The alignment detail base map just above sends InjectionDetailEntity and
            // ReportPointDetailEntity instances to their own maps further down. AlignmentEntity
            // and AlignmentsEntity are plain name-based pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();
            // Derived target of the AlignmentDetailEntity Include; without this map, and the
            // report point one after it, that Include would have nothing to resolve to.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
            // ReportPointKeyEntity is not part of the alignment detail hierarchy and is mapped by
            // name.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();

            // Evaluation - Common - SensorgramChart - ShowReportPointSettings
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
            // The show-report-point choice and its container are two independent pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

            // Evaluation - Common - SolventCorrection
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
            // Solvent correction and its curve are plain pairs. The solvent correction export
            // above is a different type that belongs to the export hierarchy.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

            // Evaluation - Common - Table
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ColumnsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
            // Columns and sort order are plain pairs; the column sources are polymorphic and
            // handled by the base map that follows.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.SortOrderEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();
            // CurveSourceEntity has the widest hierarchy in the converter, with sixteen derived
            // column source types from the Plot, Concentration, EpitopeBinning, Sensorgram and
            // common Table namespaces. Only the four Table types are mapped in this helper; the
            // rest come from the area helpers, so this list resolves only because they register on
            // the same cfg. A version 15 Ec50ResultColumnEntity held as a CurveSourceEntity is
            // mapped with the Ec50ResultColumnEntity map from PlotMapperConfiguration.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.CurveSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationColumnSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();
            // These are the four column sources from the common Table namespace. The other twelve
            // CurveSourceEntity derived maps are registered in the area helpers.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

            // Evaluation - Common - VariableEdit
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
            // The variable edit types are all plain pairs with no Include among them.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.StepEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
            // VariableEditEntity is mapped by name like its parts; the user-defined variable
            // column after it is likewise an independent pair.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            // Evaluation - Common - RemoveRanges
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
            // The remove-ranges types form no hierarchy here; ranges, curves, curve sets and chart
            // ranges each have their own pair.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();

            //EvaluationCommon - Expressions
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            // The expression base map above includes four types, and ExpressionEntity, mapped
            // below, includes two of those four again. So FourParameterExpressionEntity and
            // SecondDegreePolynomialEntity are reachable from either base. ExpressionBoundsEntity
            // itself is a plain pair.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();

            // Middle level of the expression hierarchy. A FourParameterExpressionEntity held in a
            // member typed as ExpressionEntity is routed to its own map from here, while
            // LinearRegressionExpressionEntity is included only by ExpressionBaseEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            // The Dal-suffixed expression types are registered with CreateMap like the entity
            // classes and go through the same validation.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();

            // Parameter entities and their name/value pairs further down are independent pairs
            // with no overrides.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();

            // This leaf map and the second-degree polynomial map below serve the Includes of both
            // ExpressionBaseEntity and ExpressionEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            // The custom-expression types are registered as leaves first and grouped under
            // CustomExpressionEntity afterwards. That order is free because Includes are resolved
            // when the configuration is built.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            // CustomExpressionEntity is a separate base with three derived types: custom linear
            // regression, exponential four-parameter and standard four-parameter. An instance of
            // any of them held as a CustomExpressionEntity keeps its concrete version 16 type.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity>();

            // Evaluation - Common - ReportTool
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity>();
            // The report tool preview is split into three pairs for the preview, its sections and
            // their parameters, each mapped by name.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity>();
        }

        /// <summary>
        /// Registers the plot area maps: axis and boundary settings, PlotEntity, curve analysis,
        /// curve point sources, data labels, ranking and report point adjustment. Several are
        /// derived targets of Includes declared elsewhere: PlotEntity for ItemEntityBase, and the
        /// Ec50/Pla columns and point sources for CurveSourceEntity. So this helper must run on the
        /// same cfg as EvaluationCommonMapperConfiguration.
        /// </summary>
        private static void PlotMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // Plot - Common
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.AxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.AxisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.AxisSettingEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.AxisSettingEntity>();
            // Boundaries and the single boundary are separate pairs; neither includes the other.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.BoundariesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.BoundariesEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.BoundaryEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.BoundaryEntity>();
            // InjectMetadataVariableEntity is a plain pair in the common plot section.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.InjectMetadataVariableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.InjectMetadataVariableEntity>();

            // Plot
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.PlotEntity>();

            // Plot - CurveAnalysis
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            // Curve analysis has two small hierarchies: curves (the map above, with Ec50 and Pla
            // curves) and models (this one, with Pla and Ec50 models). A version 15 PlaModelEntity
            // in a model-typed member becomes a version 16 PlaModelEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaModelEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity,
                     Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            // Settings are a plain pair. The Ec50 and Pla maps from here on supply the derived
            // targets for both curve analysis hierarchies and for the CurveSourceEntity Include.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
            // Ec50ResultColumnEntity and Ec50SettingColumnEntity are targets of the
            // CurveSourceEntity Include, not of the curve analysis hierarchies above.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();
            // The Pla result and settings column maps play the same role for CurveSourceEntity as
            // the Ec50 columns.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();

            // This sits outside the Plot - CurvePointSource section below, but it is still a
            // target of the CurveSourceEntity Include; where it sits inside the helper does not
            // matter.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();
            
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.RightAxisSettingsEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.RightAxisSettingsEntity>();

            // The plot GUI state and the plot variable are plain pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotGuiStateEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.PlotGuiStateEntity>();

            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.VariableEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.VariableEntity>();

            // Plot - DataLabels
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.DataLabelsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.DataLabelsEntity>();

            // Plot - CurvePointSource
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
            // CurrentXValueSourceEntity, with the boundary values and formula maps next to it,
            // completes the plot-side derived types of CurveSourceEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();

            // Plot - RankingCutOff
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.RankingCutOff.RankingEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.RankingCutOff.RankingEntity>();

            //Plot - ReportPointAdjustment
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
            // The report point adjustment types declare no Include, so each member is converted
            // with the pair registered for its own type.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
            // Blank subtraction in the plot area has its own table and row types, separate from
            // the EvaluationCommon blank subtraction settings.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
        }

        /// <summary>
        /// Registers the sensorgram maps, including SensorgramEntity for the ItemEntityBase Include
        /// and SubtractionCurvePointSourceEntity for the CurveSourceEntity Include. The curve
        /// subtraction types registered here live in the EvaluationCommon namespace.
        /// </summary>
        private static void SensorgramMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // Sensorgram
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.ChartTabEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.ChartTabEntity>();
            // Target of the ItemEntityBase Include in CreateMapperConfiguration.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.SensorgramEntity>();
            // The GUI state and the chart tab are plain pairs converted by name.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

            // Sensorgram - CurvePointSource
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();

            // Sensorgram - CurveSubtraction
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity>();
        }

        /// <summary>
        /// Registers the kinetics/affinity maps: blank subtraction settings, fit models,
        /// parameters, quality control, the result table and the settings types. Among them is
        /// KineticsEntity, which the ItemEntityBase Include in CreateMapperConfiguration needs. The
        /// only hierarchy declared here is ResultColumnEntity with its six column types.
        /// </summary>
        private static void KineticsAffinityMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // KineticsAffinity - BlankSubtraction
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

            // KineticsAffinity - FitModels
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.FitEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
            // Fit, fit results, fit settings, missing parameters and U-value results are
            // independent pairs.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity>();

            // KineticsAffinity - Parameters
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
            // The parameter types are all plain pairs, including the report and template
            // collections and their items.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ParameterEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

            // KineticsAffinity - QualityControl
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity>();

            // KineticsAffinity - ResultTable
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();

            // Result columns are polymorphic: six column types are routed through this base map. A
            // version 15 UValueColumnEntity held as a ResultColumnEntity comes out as a version 16
            // UValueColumnEntity with its own members filled, not as a base column holding only
            // the shared members.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>()
                .Include<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
            // These are the derived maps for the six result column types; each is required for the
            // Include list above to resolve.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.UValueColumnEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
            // ResultTableTemplate and SortEntryEntity are plain pairs alongside the table types.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

            // KineticsAffinity - Settings
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KinCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
            // KineticsEntity is the kinetics item in the ItemEntityBase hierarchy; removing this
            // map would leave that Include unresolved.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
            // SeriesEntity closes the settings section; like the rest of the section it has no
            // Include.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.SeriesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.Settings.SeriesEntity>();
        }

        /// <summary>
        /// Registers the concentration maps: ConcentrationEntity for the ItemEntityBase Include and
        /// ConcentrationColumnSourceEntity for the CurveSourceEntity Include. It also covers the
        /// calibration, channel normalization, grouping and point types. None of these pairs has a
        /// custom rule.
        /// </summary>
        private static void ConcentrationMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // Concentration
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationCurveEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.CalibrationCurveEntity>();
            // CalibrationCurveTypeDal and the other Dal-suffixed pairs here are registered with
            // CreateMap like the entity classes and validated the same way.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationCurveTypeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.CalibrationCurveTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationExpressionTypeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.CalibrationExpressionTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationTrendCurveEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.CalibrationTrendCurveEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationTrendEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.CalibrationTrendEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationTrendTypeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.CalibrationTrendTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ChannelNormalizationEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ChannelNormalizationEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ChannelNormalizationFactorEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationChartEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationChartEntity>();
            // Target of the CurveSourceEntity Include in EvaluationCommonMapperConfiguration.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationColumnSourceEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGroupEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationGroupEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGroupingModeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationGroupingModeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGuiStateEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationGuiStateEntity>();
            // The concentration value and its value-type pair are separate registrations, like the
            // measured value type after them.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationValueEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationValueEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationValueTypeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.ConcentrationValueTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.MeasuredValueTypeDal,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.MeasuredValueTypeDal>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.PointEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.PointEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.PointResultsEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.PointResultsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.TrendPointEntity,
                Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Concentration.TrendPointEntity>();
        }

        /// <summary>
        /// Registers the epitope binning maps. These cover curve subtraction with blank injections,
        /// assignable injections, the bin chart and settings, the heat map, sensorgram groups, the
        /// GUI state and EpitopeBinningEntity. EpitopeBinningEntity is the target of the
        /// ItemEntityBase Include, and the two column source types are targets of the
        /// CurveSourceEntity Include.
        /// </summary>
        private static void EpitopeBinningMapperConfiguration(IMapperConfigurationExpression cfg)
        {
            // EpitopeBinning
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.CurveSubtraction.BlankInjectionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.CurveSubtraction.EpitopeBinningCurveSubtractionEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningAssignableInjectionsEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningBinChartEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningBinSettingsEntity>();
            // Both column source maps, this one and the heat map one, are derived targets of
            // CurveSourceEntity.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningColumnSourceEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapColumnSourceEntity>();
            // Epitope binning item in the ItemEntityBase hierarchy.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningGuiStateEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningHeatMapEntity>();
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramEntity>();
            // The sensorgram and sensorgram group pairs here are distinct from the Sensorgram area
            // maps and declare no Include.
            cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EpitopeBinning.EpitopeBinningSensorgramGroupEntity>();
        }

        /// <summary>
        /// Public entry point: maps a version 15 root into a new version 16 root through the mapper
        /// built in the constructor. Every nested entity reached from the root is converted with
        /// the maps registered above. An enum-key Value of an unsupported enum type aborts the
        /// whole call with the exception from ConvertToTargetEnum.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationEntityRoot Convert(Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Only reads _mapper, so repeated calls on one instance share the same validated
            // configuration.
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Asks the mapper for a version 16 EvaluationEntityRoot. The version 15 argument selects
        /// the root pair registered first in CreateMapperConfiguration, and from there each member
        /// pulls in its own pair.
        /// </summary>
        private Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Converts a boxed version 15 enum value into the version 16 enum of the same kind. The
        /// runtime type of src selects one of four branches: flow cell type, control type,
        /// sensorgram type or step purpose type. Each branch calls EnumConverter.MapByNameFast with
        /// the matching version 16 enum as the target type. Its only caller in this class is the
        /// curve filter enum key map.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // Each check is a type pattern, which is false for null, so a null src fails all four
            // checks and reaches the throw at the end.
            if(src is Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal flowCellSource)
            {
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(flowCellSource);
            }

            // The order of the checks does not matter: one value has exactly one runtime enum type
            // and matches at most one branch.
            if (src is Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.ControlTypeDal controlTypeSource)
            {
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(controlTypeSource);
            }

            // The enum converter lives in the Current namespace; only its generic argument ties
            // each call to the version 16 enum.
            if(src is Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal sensorgramTypeSource)
            {
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(sensorgramTypeSource);
            }

            if(src is Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal stepPurposeTypeSource)
            {
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(stepPurposeTypeSource);
            }

            // Reached for null and for any enum type other than the four above. An enum-key Value
            // of a new enum type needs a branch here, or converting any root that contains such a
            // key fails.
            throw new ArgumentException("not supported enum", nameof(src));
        }
    }
}
