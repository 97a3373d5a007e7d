/*
 * Converts a Version 3 evaluation entity tree into the matching Version 4 tree using AutoMapper.
 * The constructor registers a map from each Version 3 type to its Version 4 counterpart. Include
 * links join base maps to derived maps, so a member typed as a base class keeps its runtime type.
 * The constructor then validates the whole configuration and keeps the resulting mapper. Convert
 * passes the root to that mapper, which walks the tree matching members by name. A few maps
 * override this: they set constant values, derive a value from another source member, rebuild
 * curve filter items through static lookup helpers, or rename one report point after mapping.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version3To4
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AutoMapper;

    /// <summary>
    /// Each instance owns one validated mapper, and every instance builds and checks the full
    /// configuration again. Create one converter and call Convert for each Version 3 root rather
    /// than creating a converter per root.
    /// </summary>
    public class EvaluationEntityConverterVersion3To4
    {
        /// <summary>
        /// Assigned once at the end of the constructor, after validation, and never reassigned.
        /// ConvertSectionItemList also reads it for items whose section type has no dedicated
        /// converter, so those items go through the same maps as the rest of the tree.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Keys are the flow cell texts found in Version 3 string keys. ConvertToFlowCellTypeItem
        /// searches the entries linearly with a case-insensitive comparison instead of using the
        /// indexer, because this dictionary uses the default case-sensitive comparer. Example: the
        /// text "2-1" gives TwoSubtractedWithOne, and "2" gives Two. A text matching no key, such
        /// as "3", makes First throw InvalidOperationException.
        /// </summary>
        private static readonly Dictionary<string, Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal> FlowCellTypeMap =
            new Dictionary<string, Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>
            {
                { "1", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal.One },
                { "2", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal.Two },
                { "2-1", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal.TwoSubtractedWithOne }
            };

        /// <summary>
        /// Keys are the Version 3 curve type texts. Some of them contain spaces and none equals the
        /// enum member it maps to, so they can't be parsed as enum names and need this table.
        /// ConvertToCurveTypeItem matches them case-insensitively: "reference subtracted" and
        /// "Reference subtracted" both give RefSub, and "Active" gives Act. A text outside the five
        /// keys makes First throw InvalidOperationException.
        /// </summary>
        private static readonly Dictionary<string, Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal> CurveTypeMap =
            new Dictionary<string, Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>
            {
                { "None", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal.None },
                { "Active", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal.Act },
                { "Reference", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal.Ref },
                { "Reference subtracted", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal.RefSub },
                { "Corrected", Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal.Corr }
            };

        /// <summary>
        /// Builds the complete Version 3 to Version 4 mapping, checks it and creates the mapper. A
        /// mismatch between the two type trees that validation can detect therefore surfaces as an
        /// exception here, not during Convert.
        /// </summary>
        public EvaluationEntityConverterVersion3To4()
        {
            // Every map is registered inside this lambda. AutoMapper seals the configuration only
            // after the lambda returns, so a base map can Include derived pairs whose own
            // CreateMap appears further down.
            var config = new MapperConfiguration(
                cfg =>
                {
                    // With this setting, a null collection in the Version 3 tree stays null in
                    // Version 4 instead of being replaced by an empty collection. Absent and empty
                    // lists therefore remain distinguishable after conversion.
                    cfg.AllowNullCollections = true;
                    // A null source object produces a null destination member, not a
                    // default-constructed object. Optional sub-entities that are null in Version 3
                    // stay null in Version 4.
                    cfg.AllowNullDestinationValues = true;
                    // Root map used by Convert. Its members are matched by name, and each nested
                    // member is converted by whichever map below is registered for its type pair.
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntityRoot>();
                    // A member typed as ItemEntityBase can hold an evaluation, kinetics, plot or
                    // sensorgram item. The four Include calls make AutoMapper choose the derived
                    // map from the runtime type, so a KineticsEntity becomes a Version 4
                    // KineticsEntity rather than a bare base object. Each included pair also has
                    // its own CreateMap below, and that is where derived rules such as the
                    // pending-update flags are set.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                ItemEntityBase,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                ItemEntityBase>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                            KineticsEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                            KineticsEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.PlotEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.PlotEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.SensorgramEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.SensorgramEntity
                        >();
                    // Target of the base item Include for evaluation items. Without this
                    // registration, an evaluation item reached through the base type would have no
                    // derived map to dispatch to.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntity>();
                    // Every converted blank definition key gets IsIgnoreSolution set to false,
                    // whatever the Version 3 data holds. Because of the explicit rule, validation
                    // treats this destination member as mapped.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                BlankSubtraction.BlankDefinitionTypeKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                BlankSubtraction.BlankDefinitionTypeKeyEntity>()
                        .ForMember(dest => dest.IsIgnoreSolution, opts => opts.MapFrom(src => false));
                    // Copied by name with no extra rules. A nested blank definition key of the
                    // matching pair is converted by the map above, so it also receives
                    // IsIgnoreSolution false.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                BlankSubtraction.BlankSubtractionSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                BlankSubtraction.BlankSubtractionSettingsEntity>();
                    // The chart caption, chart settings and colour choice maps copy members by
                    // name. The mapper uses them whenever one of these types appears inside a
                    // parent entity.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                ChartSettings.ChartCaptionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                ChartSettings.ChartCaptionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                ChartSettings.ChartSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                ChartSettings.ChartSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                ChartSettings.ColorByChoiceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                ChartSettings.ColorByChoiceEntity>();
                    // Copied by name. A curve filter section nested here is converted by the
                    // section map that follows, so its item list is rebuilt rather than copied.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterEntity>();
                    // FilterSectionItems is not copied by name; ConvertSectionItemList rebuilds it
                    // so that string keys of some section types become typed enum keys. All other
                    // section members map by name. The lambda runs only while mapping, after the
                    // constructor has assigned _mapper, so the helper's fallback branch has a
                    // mapper to use; validation checks the rule without executing it.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
                                .CurveFilterSectionEntity>()
                        .ForMember(
                            dest => dest.FilterSectionItems,
                            opts =>
                                opts.MapFrom(
                                    src => ConvertSectionItemList(src)));
                    // Concentration key-value pairs copied by name. They are reached through the
                    // concentrations key variant included in the key base map below.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemConcentrationsKeyValueEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemConcentrationsKeyValueEntity>();
                    // General item map, used by the fallback branch of ConvertSectionItemList for
                    // sections with no dedicated converter. The item's Key is polymorphic and is
                    // handled by the key base map below.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
                                .CurveFilterSectionItemEntity>();
                    // A section item key can be a concentration, float, integer or string variant.
                    // The Include calls keep the runtime key variant across the conversion. For
                    // the four section types that have static converters, the string variant is
                    // read directly and turned into an enum key instead of being mapped.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
                                .CurveFilterSectionItemKeyEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemConcentrationsKeyEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemConcentrationsKeyEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemFloatKeyEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemFloatKeyEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemIntegerKeyEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemIntegerKeyEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemStringKeyEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                            CurveFilterSectionItemStringKeyEntity>();
                    // The four derived key maps below are the targets of the Include calls above,
                    // and each copies its members by name. Removing one would make keys of that
                    // variant map to the base key type only.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemConcentrationsKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemConcentrationsKeyEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemFloatKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
                                .CurveFilterSectionItemFloatKeyEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemIntegerKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
                                .CurveFilterSectionItemIntegerKeyEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                                CurveFilterSectionItemStringKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter
                                .CurveFilterSectionItemStringKeyEntity>();
                    // The Version 4 group is created through its two-argument constructor, passing
                    // GroupKey and LongGroupKey from the source. AutoMapper then maps the
                    // remaining writable members by name onto that instance.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.CurveGroupEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.CurveGroupEntity>()
                        .ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
                    // Grouping choices form a three-level chain: base choice, injection choice and
                    // user-defined variable choice. This map includes only the injection level.
                    // The injection map then includes the user-defined level, so a choice of any
                    // of the three runtime types reaches its own Version 4 type.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.GroupingChoiceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.GroupingChoiceEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping.
                            InjectionGroupingChoiceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping.
                            InjectionGroupingChoiceEntity>();
                    // Grouping and the thumbnail and axis setting maps that follow have no special
                    // rules. Every member is taken from the same-named source member.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.GroupingEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.GroupingEntity>();
                    // Second link of the grouping choice chain. Without this Include, a
                    // user-defined variable choice would be converted with the injection choice
                    // map and would lose the members specific to its own type.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping.
                                InjectionGroupingChoiceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.InjectionGroupingChoiceEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveGrouping.
                            UserDefinedVariableGroupingChoiceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveGrouping
                            .UserDefinedVariableGroupingChoiceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.ThumbnailAxisSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.ThumbnailAxisSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.ThumbnailLogAxisSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.ThumbnailLogAxisSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.ThumbnailSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.ThumbnailSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                    // Injection identification entities copy their type and index members by name.
                    // Any consumer comparing these values after conversion sees the same values as
                    // in Version 3.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveInjection.InjectionTypeAndIndexAndSubIndexEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveInjection.InjectionTypeAndIndexEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveInjection.InjectionTypeAndIndexEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                CurveInjection.VariableAndResponseInjectionsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                CurveInjection.VariableAndResponseInjectionsEntity>();
                    // Export entries are held through this base type. It includes the evaluation
                    // item export base and the properties, report point table and solvent
                    // correction exports. The evaluation item base includes the kinetics and
                    // affinity, plot and sensorgram exports in turn, so every export keeps its
                    // concrete type after conversion.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportBaseEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportBaseEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportEvaluationItemBaseEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportPropertiesEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportPropertiesEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportReportPointTableEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportReportPointTableEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportSolventCorrectionEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                    // Copied by name. Any member of the export base type inside it is dispatched
                    // through the export Include chain above.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportEntity>();
                    // Middle level of the export hierarchy. A plot export held in a base-typed
                    // member reaches this map through the export base and is then passed on to the
                    // plot export map.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportEvaluationItemBaseEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportKineticsAffinityEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportPlotEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportPlotEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.EvaluationExport
                            .EvaluationExportSensorgramEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                            EvaluationExport.EvaluationExportSensorgramEntity>();
                    // The concrete export maps below are the endpoints of the two export Include
                    // chains. Each copies its members by name, and each must stay registered for
                    // its export kind to keep its type.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportKineticsAffinityEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportKineticsAffinityEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportPlotEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportPlotEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportPropertiesEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportPropertiesEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportReportPointTableEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportReportPointTableEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportSensorgramEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportSensorgramEntity>();
                    // Group selections of the export settings are copied member by member, with no
                    // value changes.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportSettingsGroupSelectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportSolventCorrectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                    // Template messages are copied by name without changes.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                EvaluationTemplate.EvaluationTemplateMessageEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                EvaluationTemplate.EvaluationTemplateMessageEntity>();
                    // Marker assignment and marker definition maps, singular and collection forms
                    // alike, copy every member by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                MarkerAssignment.MarkerAssignmentEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                MarkerAssignment.MarkerAssignmentEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                MarkerAssignment.MarkerAssignmentsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                MarkerAssignment.MarkerAssignmentsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                MarkerDefinitions.MarkerDefinitionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                MarkerDefinitions.MarkerDefinitionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                MarkerDefinitions.MarkerDefinitionsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                MarkerDefinitions.MarkerDefinitionsEntity>();
                    // After all members of a report point definition are mapped,
                    // SolventCorrectionNameMap inspects the Version 4 result, not the source. Its
                    // check therefore sees the already mapped InjectionType and Name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                ReportPointDefinition.ReportPointDefinitionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                ReportPointDefinition.ReportPointDefinitionEntity>()
                        .AfterMap(
                            (source, target) => SolventCorrectionNameMap(target));
                    // Sensorgram chart and chart settings maps copy by name. Adjustment data
                    // reached from them goes through the adjustment maps below.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.SensorgramChartEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.SensorgramChartEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.SensorgramChartSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.SensorgramChartSettingsEntity>();
                    // Adjustment details are held through this base type and may be injection
                    // details or report point details. The Include calls pick the matching derived
                    // map from the runtime type.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.AdjustmentDetailEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.AdjustmentDetailEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.
                            Adjustments.InjectionDetailEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart
                            .Adjustments.InjectionDetailEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.SensorgramChart.
                            Adjustments.ReportPointDetailEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.SensorgramChart
                            .Adjustments.ReportPointDetailEntity>();
                    // Adjustment, adjustment collection, the two derived detail types and report
                    // point keys copy by name. The two derived detail maps here are the targets of
                    // the Include above.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.AdjustmentEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.AdjustmentEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.AdjustmentsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.AdjustmentsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.InjectionDetailEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.InjectionDetailEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.ReportPointDetailEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.ReportPointDetailEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.ReportPointKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.Adjustments.ReportPointKeyEntity>();
                    // Show-report-point choices, single and collection, copy by name with no value
                    // changes.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
                    // Solvent correction curve and settings copy by name. Report point definitions
                    // of the classic solvent correction type get their rename from the report
                    // point map, not here.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SolventCorrection.SolventCorrectionCurveEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SolventCorrection.SolventCorrectionCurveEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.
                                SolventCorrection.SolventCorrectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                SolventCorrection.SolventCorrectionEntity>();
                    // Table column and sort order maps copy every member by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                ColumnsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                ColumnsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                SortOrderEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                SortOrderEntity>();
                    // Curve sources are held through CurveSourceEntity and may be any of the eight
                    // included types. Four come from the table namespace, three are plot curve
                    // point sources and one is the sensorgram subtracted-curves source. Each has
                    // its own CreateMap in this configuration, and Include lets the runtime type
                    // choose which one runs.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                CurveSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                CurveSourceEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                            GeneralVariableSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                            GeneralVariableSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                            InjectVariableSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                            InjectVariableSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                            ReportPointSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                            ReportPointSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                            UserDefinedVariableSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                            UserDefinedVariableSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource.
                            BoundaryValuesSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource.
                            BoundaryValuesSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource.
                            CurrentXValueSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource.
                            CurrentXValueSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource.
                            FormulaPointSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource.
                            FormulaPointSourceEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurvePointSource.
                            SubtractedCurvesPointSourceEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurvePointSource.
                            SubtractedCurvesPointSourceEntity>();
                    // Table-namespace curve source maps that are targets of the CurveSourceEntity
                    // Include. They copy by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                GeneralVariableSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                GeneralVariableSourceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                InjectVariableSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                InjectVariableSourceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                ReportPointSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                ReportPointSourceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.Table.
                                UserDefinedVariableSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Table.
                                UserDefinedVariableSourceEntity>();
                    // Every converted column description gets UserDefinedVariableColumnEntity set
                    // to null, whatever the source holds. The null is cast to the Version 4 type
                    // so that the MapFrom lambda has a typed result. The explicit rule also counts
                    // as a source during validation.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                ColumnDescriptionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.ColumnDescriptionEntity>()
                        .ForMember(
                            dest => dest.UserDefinedVariableColumnEntity,
                            opts =>
                                opts.MapFrom(
                                    src =>
                                        (Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                            VariableEdit.UserDefinedVariableColumnEntity)
                                        null));
                    // Edited concentration units, edited steps and chip spot properties copy by
                    // name with no value changes.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                EditedConcentrationUnitEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.EditedConcentrationUnitEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                EditedStepEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.EditedStepEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                EvaluationPropertiesChipSpotEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.EvaluationPropertiesChipSpotEntity>();
                    // IsNumeric is derived rather than copied: it is true exactly when the source
                    // NumericValue is not null. Example: NumericValue 2.5 gives true; a null
                    // NumericValue gives false, whatever other value the entry carries.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                InjectionDataEditEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.InjectionDataEditEntity>()
                        .ForMember(
                            dest => dest.IsNumeric,
                            opts =>
                                opts.MapFrom(
                                    src => src.NumericValue != null));
                    // Injection edits and steps copy by name. Injection data entries nested inside
                    // are converted by the map above and so receive the derived IsNumeric.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                InjectionEditEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.InjectionEditEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                StepEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.StepEntity>();
                    // Every converted variable edit gets IncludeAllChipSpotsAsDefault set to true,
                    // independent of any Version 3 member.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.VariableEdit.
                                VariableEditEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.
                                VariableEdit.VariableEditEntity>()
                        .ForMember(
                            dest => dest.IncludeAllChipSpotsAsDefault,
                            opts =>
                                opts.MapFrom(
                                    src => true));
                    // Kinetics and affinity blank subtraction, fit and fit result maps copy by
                    // name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.
                                BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels.
                                FitEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels.
                                FitEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels.
                                FitResultsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels.
                                FitResultsEntity>();
                    // Fit settings and the parameter maps that follow copy by name. Parameter keys
                    // and collections keep their Version 3 values unchanged.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.FitModels.
                                FitSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.FitModels.
                                FitSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                FittedParameterItemEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters.
                                FittedParameterItemEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                ParameterFitOptionsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters.
                                ParameterFitOptionsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                ParameterKeyEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
                                .ParameterKeyEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                ReportParameterCollectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
                                .ReportParameterCollectionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                ReportParameterItemEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters.
                                ReportParameterItemEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                TemplateParameterCollectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters
                                .TemplateParameterCollectionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Parameters.
                                TemplateParameterItemEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Parameters.
                                TemplateParameterItemEntity>();
                    // Result tables copy by name. Their columns are converted through the
                    // polymorphic result column map below.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                ResultTableEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.ResultTableEntity>();
                    // Result columns are held through this base type and may be general,
                    // injection, parameter definition or quality columns. Include keeps the
                    // concrete column type, and the parameter definition column map adds its own
                    // ColumnType rule.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                ResultColumnEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.ResultColumnEntity>().Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                            GeneralResultColumnEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable.
                            GeneralResultColumnEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                            InjectResultColumnEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable.
                            InjectResultColumnEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                            ParameterDefinitionColumnEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable.
                            ParameterDefinitionColumnEntity>()
                        .Include
                        <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                            QualityResultColumnEntity,
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.ResultTable.
                            QualityResultColumnEntity>();
                    // General and injection result columns copy by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                GeneralResultColumnEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.GeneralResultColumnEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                InjectResultColumnEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.InjectResultColumnEntity>();
                    // The Version 3 Tvalue flag has no counterpart member of the same name. It is
                    // excluded from source-member validation and used only to compute ColumnType.
                    // Example: Tvalue true gives FittedParameterTypeDal.Tvalue, and Tvalue false
                    // gives FittedParameterTypeDal.Value.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                ParameterDefinitionColumnEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.ParameterDefinitionColumnEntity>()
                        .ForSourceMember(
                            x => x.Tvalue,
                            y => y.DoNotValidate())
                        .ForMember(dest => dest.ColumnType, opts => opts.MapFrom
                            (src =>
                                src.Tvalue
                                    ? Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                        Parameters.FittedParameterTypeDal.Tvalue
                                    : Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                        Parameters.FittedParameterTypeDal.Value));
                    // Quality result columns, result table templates and sort entries copy by
                    // name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                QualityResultColumnEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.QualityResultColumnEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                ResultTableTemplate,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.ResultTableTemplate>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.ResultTable.
                                SortEntryEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.
                                ResultTable.SortEntryEntity>();
                    // The affinity range, constant Rmax and kinetics curve setting maps below copy
                    // every member by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                AffinityRangeAllSeriesSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                AffinityRangeAllSeriesSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                AffinityRangeEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                AffinityRangeEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                ConstantRmaxEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                ConstantRmaxEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                KinCurveEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                KinCurveEntity>();
                    // Every converted kinetics item starts with all three pending-update flags
                    // false, so no pending run property, report point or variable edit update is
                    // marked after conversion. These rules also apply when the item is reached
                    // through the ItemEntityBase Include.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                KineticsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                KineticsEntity>()
                        .ForMember(dest => dest.HasPendingEvaluationRunPropertiesEditUpdates, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.HasPendingReportPointEditUpdates, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.HasPendingVariableEditUpdates, opts => opts.MapFrom(src => false));
                    // GUI state, thumbnail settings, rate, range, sample chart and series maps
                    // copy by name with no value changes.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                KineticsGuiStateEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                KineticsGuiStateEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                KineticsThumbnailSettingsEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                KineticsThumbnailSettingsEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                OnOffRateEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                OnOffRateEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                RangeEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                RangeEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                SampleChartRangesEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                SampleChartRangesEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                SampleCurveCollectionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                SampleCurveCollectionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.KineticsAffinity.Settings.
                                SeriesEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.KineticsAffinity.Settings.
                                SeriesEntity>();
                    // Plot axis, boundary and metadata variable maps copy by name.
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSettingsEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.AxisSettingsEntity>();
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.AxisSettingEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.AxisSettingEntity>();
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.BoundariesEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.BoundariesEntity>();
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.BoundaryEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.BoundaryEntity>();
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.InjectMetadataVariableEntity
                    ,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.
                        InjectMetadataVariableEntity>();
                    // Like kinetics items, converted plot items start with the three
                    // pending-update flags false, whether the plot is reached directly or through
                    // the ItemEntityBase Include.
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.PlotEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.PlotEntity>()
                        .ForMember(dest => dest.HasPendingEvaluationRunPropertiesEditUpdates, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.HasPendingReportPointEditUpdates, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.HasPendingVariableEditUpdates, opts => opts.MapFrom(src => false));
                    // Plot GUI state and plot variables copy by name.
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.PlotGuiStateEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.PlotGuiStateEntity>();
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.VariableEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.VariableEntity>();
                    // The three plot curve point sources are targets of the CurveSourceEntity
                    // Include. Each copies by name, and each must stay registered for sources of
                    // its type to convert to their own Version 4 type.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource.
                                BoundaryValuesSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource.
                                BoundaryValuesSourceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource.
                                CurrentXValueSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource.
                                CurrentXValueSourceEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.CurvePointSource.
                                FormulaPointSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.CurvePointSource.
                                FormulaPointSourceEntity>();
                    // Rankings copy by name, as do the report point adjustment maps that follow:
                    // base model, control adjustments with their tables and rows, blank
                    // subtraction with its tables and rows, control type list items and the
                    // adjustment container.
                    cfg.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.RankingCutOff.
                        RankingEntity,
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.RankingCutOff.RankingEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                AdjustedModelBaseEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment.
                                AdjustedModelBaseEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                AdjustmentForControlEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
                                .AdjustmentForControlEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                AdjustmentForControlTableEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
                                .AdjustmentForControlTableEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                AdjustmentForControlTableRowEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
                                .AdjustmentForControlTableRowEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                BlankSubtractionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment.
                                BlankSubtractionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                BlankSubtractionTableEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment.
                                BlankSubtractionTableEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                BlankSubtractionTableRowEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment
                                .BlankSubtractionTableRowEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                ListItemControlTypeEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment.
                                ListItemControlTypeEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Plot.ReportPointAdjustment.
                                ReportPointAdjustmentEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Plot.ReportPointAdjustment.
                                ReportPointAdjustmentEntity>();
                    // Chart tabs copy by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.ChartTabEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.ChartTabEntity>();
                    // Converted sensorgram items also start with the three pending-update flags
                    // false, matching the kinetics and plot items.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.SensorgramEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.SensorgramEntity>
                        ()
                        .ForMember(dest => dest.HasPendingEvaluationRunPropertiesEditUpdates, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.HasPendingReportPointEditUpdates, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.HasPendingVariableEditUpdates, opts => opts.MapFrom(src => false));
                    // Sensorgram GUI state copies by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.
                                SensorgramGuiStateEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.
                                SensorgramGuiStateEntity>();
                    // Target of the CurveSourceEntity Include for subtracted-curves sources. It
                    // copies by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurvePointSource.
                                SubtractedCurvesPointSourceEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurvePointSource
                                .SubtractedCurvesPointSourceEntity>();
                    // Curve and cycle subtraction settings copy by name.
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction.
                                CurveSubtractionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurveSubtraction
                                .CurveSubtractionEntity>();
                    cfg.CreateMap
                            <Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction.
                                CycleSubtractionEntity,
                                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.Sensorgram.CurveSubtraction
                                .CycleSubtractionEntity>();
                });

            // Throws if any destination member of a registered map has neither a same-named source
            // member nor an explicit rule. Members with constant or computed MapFrom rules count
            // as mapped. Running the check here makes a broken configuration fail when the
            // converter is created, before any data is touched.
            config.AssertConfigurationIsValid();

            // The mapper is created only after validation has passed, so _mapper is never assigned
            // from a configuration that failed the check.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Rebuilds a section's item list according to the section type. Step purpose and control
        /// type items parse their key text as an enum name. Curve type and flow cell items look the
        /// text up in CurveTypeMap or FlowCellTypeMap. Any other section type falls through to the
        /// general item map, which keeps keys of any variant. One malformed item makes the whole
        /// conversion throw, and ToList materializes each result eagerly.
        /// </summary>
        private List<Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
            CurveFilterSectionItemEntity> ConvertSectionItemList(
            Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                CurveFilterSectionEntity src)
        {
            // A section type without a matching case skips the switch and uses the general mapping
            // after it.
            switch (src.CurveFilterSectionType)
            {
                // Step purpose sections need an enum key parsed from the stored text.
                case Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionType.AnalysisStepPurposeFilterSection:
                    return src.FilterSectionItems.Select(ConvertToStepPurposeItem).ToList();
                // Curve type sections translate their text through CurveTypeMap.
                case Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionType.CurveTypeFilterSection:
                    return src.FilterSectionItems.Select(ConvertToCurveTypeItem).ToList();
                // Control type sections parse the stored text as a control type enum name.
                case Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionType.ControlTypeFilterSection:
                    return src.FilterSectionItems.Select(ConvertToControlTypeItem).ToList();
                // Flow cell sections translate their text through FlowCellTypeMap.
                case Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionType.FlowCellFilterSection:
                    return src.FilterSectionItems.Select(ConvertToFlowCellTypeItem).ToList();
            }

            // Fallback for all other section types. Each item is mapped through the general item
            // map using its runtime type, so concentration, float, integer and string keys all
            // keep their variant.
            return src.FilterSectionItems.Select(item => _mapper.Map
                <Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity>(item)).ToList();
        }

        /// <summary>
        /// Turns a string-keyed item into a typed step purpose item. Enum.TryParse here is
        /// case-sensitive and also accepts numeric text, so "2" parses to the enum value 2 even if
        /// no member is defined with that value. A key of another variant, or text that doesn't
        /// parse, throws ArgumentException with "File format error".
        /// </summary>
        private static
            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
            CurveFilterSectionItemEntity
            ConvertToStepPurposeItem(
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity item)
        {
            // The as cast gives null when the key is a concentration, float or integer variant,
            // and also when Key is null.
            var stringKey =
                item.Key as
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemStringKeyEntity;
            // Both conditions must hold. A null key or an unparsable text skips the return and
            // reaches the throw below.
            if (stringKey != null &&
                Enum.TryParse
                    (stringKey.Value,
                        out
                            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.
                            StepPurposeTypeDal parseResult))
            {
                // Only the parsed value and IsIncluded are carried into the new item, which is
                // built through its constructor rather than by the mapper.
                return new Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity(parseResult, item.IsIncluded);
            }

            // Reached for a non-string key or an unparsable text. It stops the whole Convert call.
            throw new ArgumentException("File format error");
        }

        /// <summary>
        /// Same pattern as the step purpose converter but parses a control type. Parsing is
        /// case-sensitive, accepts numeric text, and throws ArgumentException on a non-string key
        /// or unparsable text.
        /// </summary>
        private static
            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
            CurveFilterSectionItemEntity
            ConvertToControlTypeItem(
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity item)
        {
            // Null for any key that is not the string variant, including a null Key.
            var stringKey =
                item.Key as
                    Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemStringKeyEntity;
            // The parsed value is used only when the key is the string variant and the text parses
            // as a control type name or number.
            if (stringKey != null &&
                Enum.TryParse
                    (stringKey.Value, out
                        Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.ControlTypeDal
                            parseResult))
            {
                // The new item holds the parsed control type and the source's IsIncluded flag.
                return new Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity(parseResult, item.IsIncluded);
            }

            // Reached for a non-string key or an unparsable text. It stops the whole Convert call.
            throw new ArgumentException("File format error");
        }

        /// <summary>
        /// Converts a string-keyed flow cell item through FlowCellTypeMap. A non-string key throws
        /// ArgumentException. Text matching no table key, or a null text, makes First throw
        /// InvalidOperationException instead. Example: "2-1" becomes TwoSubtractedWithOne, and "1"
        /// becomes One.
        /// </summary>
        private static
            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
            CurveFilterSectionItemEntity
            ConvertToFlowCellTypeItem(
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity item)
        {
            // The type pattern also rejects a null Key, since a null reference never matches a
            // type pattern.
            if (!(item.Key is
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                CurveFilterSectionItemStringKeyEntity
                stringKey))
            {
                throw new ArgumentException("File format error");
            }

            // The match ignores case, so "2-1" and a differently cased form of any key give the
            // same value. First returns the first matching entry in the dictionary's enumeration
            // order, and the three keys can't be equal to one another when case is ignored.
            return new Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                CurveFilterSectionItemEntity(
                    FlowCellTypeMap.First(kv => kv.Key.Equals(stringKey.Value, StringComparison.OrdinalIgnoreCase)).Value,
                    item.IsIncluded);
        }

        /// <summary>
        /// Converts a string-keyed curve type item through CurveTypeMap. Example: "Reference
        /// subtracted" becomes RefSub, and "Corrected" becomes Corr. A non-string key throws
        /// ArgumentException, and unknown text throws InvalidOperationException from First.
        /// </summary>
        private static
            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
            CurveFilterSectionItemEntity
            ConvertToCurveTypeItem(
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                    CurveFilterSectionItemEntity item)
        {
            // A null Key or any non-string key variant fails this pattern and leads to the throw.
            if (!(item.Key is
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.CurveFilter.
                CurveFilterSectionItemStringKeyEntity
                stringKey))
            {
                throw new ArgumentException("File format error");
            }

            // Matching is case-insensitive and covers whole texts only. "Reference" and "Reference
            // subtracted" are distinct keys, and each gives its own value.
            return new Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveFilter.
                CurveFilterSectionItemEntity(
                    CurveTypeMap.First(kv => kv.Key.Equals(stringKey.Value, StringComparison.OrdinalIgnoreCase)).Value,
                    item.IsIncluded);
        }

        /// <summary>
        /// Runs as the AfterMap step of the report point map, on the Version 4 object. It changes
        /// only the Name, and only for one combination of injection type and name.
        /// </summary>
        private static void SolventCorrectionNameMap(
            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.ReportPointDefinition.
                ReportPointDefinitionEntity target)
        {
            // Name.Equals is ordinal and case-sensitive. Example: a classic solvent correction
            // point named "Solvent baseline" is renamed, one named "solvent baseline" keeps its
            // name, and a point of another injection type named "Solvent baseline" is left as it
            // is.
            if (target.InjectionType ==
                Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal.
                    SolventCorrectionClassic && target.Name.Equals("Solvent baseline"))
            {
                // The new name is written into the mapped target, so the Version 3 source object
                // stays unchanged.
                target.Name = "Solvent level";
            }
        }

        /// <summary>
        /// Public entry point. It returns a Version 4 root produced by the mapper from the given
        /// Version 3 root. Exceptions from the curve filter helpers surface from this call.
        /// </summary>
        public Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntityRoot Convert(
            Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot
                sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Uses the mapper built in the constructor. The Map overload with only a destination type
        /// parameter takes the source's runtime type to select the root map.
        /// </summary>
        private
            Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntityRoot
            MapEvalEntityRootSourceToTarget(
                Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationEntityRoot
                    sourceVersionEvaluationEntityRoot)
        {
            // The whole tree is converted in this single call. Nested members, polymorphic items
            // and the custom rules are all applied by the registered maps.
            return
                _mapper
                    .Map
                    <Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationEntityRoot>(
                        sourceVersionEvaluationEntityRoot);
        }
    }
}
