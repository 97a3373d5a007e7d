/*
 * Upgrades a version 12 evaluation entity tree into the matching version 13 entity types by
 * running one AutoMapper configuration over it. The constructor has InitMapping register every
 * version 12 to version 13 type pair, validates the whole configuration and keeps the resulting
 * mapper; Convert then maps a root object, and AutoMapper walks its nested members through the
 * registered pairs. Most pairs copy members by matching name. The exceptions are an enum-typed
 * filter key value translated through ConvertToTargetEnum, two boolean flags on curve analysis
 * models that become version 13 enums, a curve group built through its constructor, and result
 * confidence bounds set to NaN. Base-type pairs list their derived pairs with Include, so objects
 * held in base-typed members keep their concrete type after conversion.
 */
using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version12To13
{
    /// <summary>
    ///     Converter for version 12 to version 13
    ///
    /// Usage of this converter:
    /// - check if it builds, if an adopted class is moved to an unadopted, adopt it
    /// - use AutoMapper to do the mappings. Make sure, that the mapping is correct.
    /// - Check the generated conversion file as well, if somehting is missing (e.g. new classes)
    ///
    /// </summary>
    public class EvaluationEntityConverterVersion12To13
    {
        /// <summary>
        /// Assigned once in the constructor and never replaced. Every Convert call on the same
        /// instance therefore uses the same validated configuration. A second converter instance
        /// builds and validates its own configuration from scratch.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// All configuration work happens here, in a fixed order: register the maps, check them,
        /// then create the mapper. Suppose a version 13 type gains a member that has no same-named
        /// version 12 source and no explicit ForMember rule. The validity check then throws. The
        /// gap shows up as soon as the converter is constructed, not part way through converting a
        /// stored evaluation.
        /// </summary>
        public EvaluationEntityConverterVersion12To13()
        {
            // MapperConfiguration takes its setup as a delegate. InitMapping is invoked with the
            // configuration expression while the MapperConfiguration below is being built, so
            // every CreateMap call in it has run before the validity check.
            Action<IMapperConfigurationExpression> mapper = InitMapping;

            // Building the configuration also rejects duplicate type pairs unless additive type
            // map creation is enabled. InitMapping enables it before it registers any pair twice.
            var mapperConfiguration = new MapperConfiguration(mapper);

            // AutoMapper checks every registered pair and throws if any destination member is left
            // without a source or explicit rule. Because this runs before CreateMapper, a
            // converter object only comes into existence when all maps pass. That is why each new
            // version 13 member needs either a matching version 12 name or a ForMember rule in
            // InitMapping.
            mapperConfiguration.AssertConfigurationIsValid();

            // Map calls made later resolve their type pairs against this mapper alone. A type
            // reached during conversion must therefore have a pair registered in InitMapping.
            _mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Public entry point. The parameter type resolves to the version 12 root through the using
        /// directives. The return type is spelled out under Old, which resolves against the
        /// enclosing Solrato.Platform20.DAL.Entity.Version namespace to the Version13 root. A null
        /// root gives a null result, as AutoMapper does for a null source object.
        /// </summary>
        public Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntityRoot Convert(
           EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Maps the whole tree in one call. AutoMapper starts from the root pair registered first
        /// in InitMapping and descends into each member using the pair registered for that member's
        /// type. For members typed as a base class, it consults the Include lists so that the
        /// concrete version 13 subtype is produced.
        /// </summary>
        private Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntityRoot
           MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntityRoot>(
               sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Use this method to do a custom mapping for propertis with enums as value types.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // string mapping, couse Enum names are changend some times...

            if (src is Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal flowCellTypeDalValue)
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(
                   flowCellTypeDalValue);

            // Each check tests the run-time enum type, because the value only arrives typed as
            // Enum. The four version 12 enum types are distinct, so at most one check can match,
            // and their order does not change the result. A match hands the value to
            // EnumConverter.MapByNameFast, typed with the version 13 enum of the same name. For
            // example, a version 12 ControlTypeDal value comes back as a version 13
            // ControlTypeDal.
            if (src is Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.ControlTypeDal controlTypeDal)
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(
                   controlTypeDal);

            // An enum type that can appear as a filter key value needs its own check in this
            // chain. Without one, it falls through to the exception at the end, and the whole
            // conversion of that evaluation fails.
            if (src is Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal sensorgramTypeDal)
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(
                   sensorgramTypeDal);

            // Last supported type. Any other enum type reaches the ArgumentException below. So
            // does a null value, because a type pattern never matches null.
            if (src is Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal stepPurposeTypeDal)
                return Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(
                   stepPurposeTypeDal);

            // this exception (wrong enum type) is expected!
            throw new ArgumentException("not supported enum", nameof(src));
        }

        /// <summary>
        /// Supplies the version 13 Normalize member, which is a NormalizationTypeDal, from the
        /// version 12 Normalize flag: true gives Normalized and false gives None. The ForMember
        /// rule on the curve analysis model pair routes the flag here. No version 12 model can
        /// therefore come out with any other normalization type.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.NormalizationTypeDal GetNormalizationMode(
            bool normalize)
        {
            if (normalize)
            {
                return Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
                   .NormalizationTypeDal.Normalized;
            }

            return Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
               .NormalizationTypeDal.None;
        }

        /// <summary>
        /// Supplies the version 13 RelativePotencyType from the version 12 IsLogarithmic flag: true
        /// gives Logarithmic and false gives Factor. The member names differ, so AutoMapper's name
        /// matching cannot pair them; the ForMember rule in InitMapping sends the flag here
        /// instead. Example: a model with IsLogarithmic = false converts to Factor.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.RelativePotencyTypeDal
           GetRelativePotencyType(bool logarithmic)
        {
            if (logarithmic)
            {
                return Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
                   .RelativePotencyTypeDal.Logarithmic;
            }

            return Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis
               .RelativePotencyTypeDal.Factor;
        }

        /// <summary>
        /// Registers every version 12 to version 13 type pair on the configuration expression
        /// passed in as _. Unqualified source types come from the version 12 using directives.
        /// Every destination is written under the Version13 namespace, because the same simple
        /// names exist in both versions. An entity class added to both versions needs a CreateMap
        /// line here. A derived class also needs an Include on its base pair.
        /// </summary>
        private void InitMapping(IMapperConfigurationExpression _)
        {
            // With this setting, a null collection in the version 12 tree stays null in the
            // version 13 tree instead of becoming an empty collection. Code reading converted
            // entities must still allow for null collections.
            _.AllowNullCollections = true;

            // Null source members map to null destination members rather than to
            // default-constructed objects. Together with the collection setting above, parts
            // absent from an old entity stay absent after conversion.
            _.AllowNullDestinationValues = true;
            // Lets the same type pair be configured more than once, with later registrations
            // adding to earlier ones. The RangeEntity, ChartRangesEntity and
            // ReportPointAdjustmentEntity pairs each appear twice below. Without this setting,
            // building the configuration would throw on those repeats.
            _.Advanced.AllowAdditiveTypeMapCreation = true;

            // IF YOU ADD NEW TYPES ALSO ADD HERE

            _.CreateMap<EvaluationEntityRoot,
                Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntityRoot>(); // --> use as root entity also

            // The Include list makes AutoMapper look at the run-time type when a member is typed
            // ItemEntityBase. For example, a version 12 PlotEntity held there becomes a version 13
            // PlotEntity, not a bare base object. Each included pair is also declared on its own
            // further down, supplying the derived members. Member configuration on this base pair
            // is inherited by those derived maps.
            _.CreateMap<ItemEntityBase, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ItemEntityBase>()
               .Include<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntity>()
               .Include<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
               .Include<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.PlotEntity>()
               .Include<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.SensorgramEntity>()
               .Include<ConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationEntity>();

            // Plain name-matched copy. Because it is listed in the ItemEntityBase Include, this
            // pair is also chosen whenever an EvaluationEntity sits in a member typed as the base.
            _.CreateMap<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationEntity>();

            // The common-section pairs from here on carry no custom rules. Each destination member
            // is filled from the version 12 member of the same name, and nested entities go
            // through their own pairs. Blank subtraction settings and their definition keys come
            // first.
            _.CreateMap<BlankDefinitionTypeKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();

            _.CreateMap<BlankSubtractionSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction
                       .BlankSubtractionSettingsEntity>();

            // Chart caption, chart settings and colour choice objects are converted through these
            // three name-matched pairs wherever they occur in the tree.
            _.CreateMap<ChartCaptionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();

            _.CreateMap<ChartSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();

            _.CreateMap<ColorByChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

            // Curve filter structure: filter, section, section item and the key types. Keys are
            // polymorphic, so their base pair below carries one Include per concrete key type.
            _.CreateMap<CurveFilterEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();

            _.CreateMap<CurveFilterSectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();

            _.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();

            _.CreateMap<CurveFilterSectionItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();

            // Base key pair. A member typed CurveFilterSectionItemKeyEntity that holds an integer
            // key is converted to the version 13 integer key type through this list. A new key
            // kind needs both an Include here and its own CreateMap below.
            _.CreateMap<CurveFilterSectionItemKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
               .Include<CurveFilterSectionItemConcentrationsKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
               .Include<CurveFilterSectionItemFloatKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
               .Include<CurveFilterSectionItemIntegerKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
               .Include<CurveFilterSectionItemStringKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
               .Include<CurveFilterSectionItemEnumKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();

            // Concrete key pairs named in the Include list above. The concentrations, float,
            // integer and string keys copy all their members by name.
            _.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();

            _.CreateMap<CurveFilterSectionItemFloatKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();

            _.CreateMap<CurveFilterSectionItemIntegerKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();

            _.CreateMap<CurveFilterSectionItemStringKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();

            // The enum key is the one key whose Value is not copied by name, because the version
            // 12 and version 13 enum types are different types. ForMember sends the value through
            // ConvertToTargetEnum, which throws for any enum type it does not handle. One
            // unsupported enum value in a filter therefore makes the whole conversion fail.
            _.CreateMap<CurveFilterSectionItemEnumKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
               .ForMember(dest => dest.Value,
                    opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value))); // --> custom enum mapping

            // ConstructUsing creates the version 13 group through its two-argument constructor,
            // passing the source GroupKey and LongGroupKey. AutoMapper then maps the remaining
            // members onto that instance by name, as for any other pair.
            _.CreateMap<CurveGroupEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));

            // Grouping choices form a chain. GroupingChoiceEntity includes
            // InjectionGroupingChoiceEntity, whose own pair below includes
            // UserDefinedVariableGroupingChoiceEntity. A user-defined choice held in a member
            // typed with either base keeps its concrete type.
            _.CreateMap<GroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
               .Include<InjectionGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();

            _.CreateMap<GroupingEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();

            _.CreateMap<InjectionGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
               .Include<UserDefinedVariableGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            // Thumbnail axis, log axis and thumbnail settings pairs. None of them has member rules
            // of its own.
            _.CreateMap<ThumbnailAxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();

            _.CreateMap<ThumbnailLogAxisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();

            _.CreateMap<ThumbnailSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();

            _.CreateMap<UserDefinedVariableGroupingChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();


            // Curve injection identifiers and the pairing of variable and response injections are
            // copied by name.
            _.CreateMap<InjectionTypeAndIndexAndSubIndexEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection
                       .InjectionTypeAndIndexAndSubIndexEntity>();

            _.CreateMap<InjectionTypeAndIndexEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();

            _.CreateMap<VariableAndResponseInjectionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection
                       .VariableAndResponseInjectionsEntity>();

            // Export entries are polymorphic on two levels. This base pair covers properties,
            // report point table, audit trail, solvent correction and the per-item base. The
            // per-item base pair below then covers kinetics and affinity, plot, sensorgram and
            // concentration exports.
            _.CreateMap<EvaluationExportBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
               .Include<EvaluationExportEvaluationItemBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
                       .EvaluationExportEvaluationItemBaseEntity>()
               .Include<EvaluationExportPropertiesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
               .Include<EvaluationExportReportPointTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
               .Include<EvaluationExportAuditTrailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
               .Include<EvaluationExportSolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity
                >();

            _.CreateMap<EvaluationExportEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();

            // Second level of the export hierarchy. Each derived pair is both included here and
            // declared on its own below. An item export stored in a base-typed member needs both
            // to come out as its concrete version 13 type.
            _.CreateMap<EvaluationExportEvaluationItemBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
                       .EvaluationExportEvaluationItemBaseEntity>()
               .Include<EvaluationExportKineticsAffinityEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
               .Include<EvaluationExportPlotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
               .Include<EvaluationExportSensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>()
               .Include<EvaluationExportConcentrationEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();

            // Concrete export pairs for the two Include lists above. A new export kind needs a
            // pair in this run plus an Include on the matching base pair.
            _.CreateMap<EvaluationExportKineticsAffinityEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();

            _.CreateMap<EvaluationExportPlotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();

            _.CreateMap<EvaluationExportPropertiesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();

            _.CreateMap<EvaluationExportReportPointTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();

            _.CreateMap<EvaluationExportSensorgramEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

            // The group selection entity does not appear in either export Include list, so it is
            // converted only through this pair for its own type.
            _.CreateMap<EvaluationExportSettingsGroupSelectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

            _.CreateMap<EvaluationExportSolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport
                       .EvaluationExportSolventCorrectionEntity>();

            _.CreateMap<EvaluationExportConcentrationEntity,
                   Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();

            _.CreateMap<EvaluationExportAuditTrailEntity,
                   Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();

            // Template messages, marker assignments and marker definitions, together with their
            // collection types, are plain name-matched copies.
            _.CreateMap<EvaluationTemplateMessageEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

            _.CreateMap<MarkerAssignmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();

            _.CreateMap<MarkerAssignmentsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

            _.CreateMap<MarkerDefinitionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();

            _.CreateMap<MarkerDefinitionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

            // Report point definitions are copied by name with no member rules.
            _.CreateMap<ReportPointDefinitionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

            // Sensorgram chart and its settings. The alignment details that follow are
            // polymorphic, with injection and report point details included on their base pair.
            _.CreateMap<SensorgramChartEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity
            >();

            _.CreateMap<SensorgramChartSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

            // An alignment detail held as AlignmentDetailEntity is converted to the version 13
            // injection detail or report point detail, chosen by its run-time type.
            _.CreateMap<AlignmentDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
               .Include<InjectionDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
               .Include<ReportPointDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

            _.CreateMap<AlignmentEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity
            >();

            _.CreateMap<AlignmentsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();

            _.CreateMap<InjectionDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();

            _.CreateMap<ReportPointDetailEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

            // Report point keys and the show-report-point choice types are copied by name.
            _.CreateMap<ReportPointKeyEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();

            _.CreateMap<ShowReportPointChoiceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity
                >();

            _.CreateMap<ShowReportPointChoicesEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

            // Solvent correction curve and settings pairs, copied by name.
            _.CreateMap<SolventCorrectionCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();

            _.CreateMap<SolventCorrectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

            // Table column and sort order pairs for the common table section.
            _.CreateMap<ColumnsEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();

            _.CreateMap<SortOrderEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

            // Curve sources form the widest hierarchy. The base pair includes table sources, plot
            // point sources, concentration column sources, curve analysis result and settings
            // columns, and subtracted sensorgram points. A source stored as CurveSourceEntity
            // anywhere in the tree therefore keeps its concrete type. Each included pair is also
            // declared on its own, several of them further down in their feature's section.
            _.CreateMap<CurveSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
               .Include<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity
                >()
               .Include<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity
                >()
               .Include<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
               .Include<UserDefinedVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
               .Include<BoundaryValuesSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
               .Include<CurrentXValueSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
               .Include<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
               .Include<ConcentrationColumnSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
               .Include<PlaResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
               .Include<Ec50ResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
               .Include<PlaSettingsColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
               .Include<Ec50SettingColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
               .Include<NormalizedCurveAnalysisSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
               .Include<SubtractedCurvesPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

            // Table-level source pairs for the first four entries of the Include list above.
            _.CreateMap<GeneralVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();

            _.CreateMap<InjectVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();

            _.CreateMap<ReportPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();

            _.CreateMap<UserDefinedVariableSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

            // Variable edit pairs: column descriptions, edited concentration units and steps, chip
            // spot properties, injection edits, steps and user-defined variable columns, all
            // copied by name.
            _.CreateMap<ColumnDescriptionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();

            _.CreateMap<EditedConcentrationUnitEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();

            _.CreateMap<EditedStepEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();

            _.CreateMap<EvaluationPropertiesChipSpotEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();

            _.CreateMap<InjectionDataEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();

            _.CreateMap<InjectionEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();

            _.CreateMap<StepEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();

            _.CreateMap<VariableEditEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();

            _.CreateMap<UserDefinedVariableColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            // Remove-range pairs. RangeEntity and ChartRangesEntity are registered again in the
            // kinetics section, and the additive setting at the top of this method accepts the
            // repeat.
            _.CreateMap<RemoveRangesCurveSetEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();

            _.CreateMap<ChartRangesEntity,
                Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();

            _.CreateMap<RangeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();

            _.CreateMap<RemoveRangesCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();

            // Expression hierarchy: the base pair includes every concrete expression type. The
            // ExpressionEntity pair below repeats the four-parameter and polynomial entries, so
            // members typed as ExpressionEntity itself also resolve those two by run-time type.
            _.CreateMap<ExpressionBaseEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
               .Include<ExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
               .Include<LinearRegressionExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
               .Include<FourParameterExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
               .Include<SecondDegreePolynomialEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            _.CreateMap<ExpressionBoundsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();

            _.CreateMap<ExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
               .Include<FourParameterExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
               .Include<SecondDegreePolynomialEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            // Expression messages, bounds and parameters carry no member rules and map by name.
            _.CreateMap<ExpressionMessageDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();

            _.CreateMap<ExpressionParameterEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();

            _.CreateMap<FourParameterExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();

            _.CreateMap<LinearRegressionExpressionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();

            // ParameterFitTypeDal is registered directly as a type pair, as are several
            // concentration enum types further down.
            _.CreateMap<ParameterFitTypeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();

            _.CreateMap<SecondDegreePolynomialEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

            // Kinetics and affinity blank subtraction settings, copied by name.
            _.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.BlankSubtraction
                       .KineticsAffinityBlankSubtractionSettingsEntity>();

            // Kinetics fit pairs: fit, fit results, fit settings and missing parameters, each
            // copied by name.
            _.CreateMap<FitEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels.FitEntity>();

            _.CreateMap<FitResultsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();

            _.CreateMap<FitSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();

            _.CreateMap<MissingParametersEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();

            // Parameter pairs: fitted items, fit options, report and template collections with
            // their items, parameters and identifiers.
            _.CreateMap<FittedParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();

            _.CreateMap<ParameterFitOptionsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();

            _.CreateMap<ReportParameterCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();

            _.CreateMap<ReportParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();

            _.CreateMap<TemplateParameterCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();

            _.CreateMap<TemplateParameterItemEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

            _.CreateMap<ParameterEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();

            _.CreateMap<ParameterIdentifierEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();

            // Result table container. Its columns are polymorphic and are handled by the next
            // pair.
            _.CreateMap<ResultTableEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();

            // Result columns held as ResultColumnEntity keep their concrete type: general,
            // injection, parameter definition, quality and user-defined variable columns each map
            // to their version 13 counterpart.
            _.CreateMap<ResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
               .Include<GeneralResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
               .Include<InjectResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
               .Include<ParameterDefinitionColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
               .Include<QualityResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
               .Include<UserDefinedVariableResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

            _.CreateMap<GeneralResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();

            _.CreateMap<InjectResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();

            _.CreateMap<ParameterDefinitionColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();

            _.CreateMap<QualityResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();

            _.CreateMap<UserDefinedVariableResultColumnEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

            // Result table template and sort entry pairs, copied by name.
            _.CreateMap<ResultTableTemplate,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();

            _.CreateMap<SortEntryEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

            // Kinetics settings pairs: affinity ranges, constant Rmax, kinetics curves and the
            // kinetics entity itself, which the ItemEntityBase Include also relies on.
            _.CreateMap<AffinityRangeAllSeriesSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();

            _.CreateMap<AffinityRangeEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();

            _.CreateMap<ConstantRmaxEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();

            _.CreateMap<KinCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();

            _.CreateMap<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();

            // The source type is spelled out because a DataLabelsEntity exists in both the
            // kinetics settings and the plot namespaces. Both are imported above, so the simple
            // name would be ambiguous. The plot pair further down is written the same way.
            _.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();

            // Kinetics GUI state, thumbnail settings and on/off rate pairs, copied by name.
            _.CreateMap<KineticsGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();

            _.CreateMap<KineticsThumbnailSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();

            _.CreateMap<OnOffRateEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();

            // Second registration of the RangeEntity and ChartRangesEntity pairs, which are
            // already configured in the remove-ranges section. With additive type map creation the
            // two registrations combine into one map.
            _.CreateMap<RangeEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();

            _.CreateMap<ChartRangesEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();

            // Sample curve collections and series for the kinetics section.
            _.CreateMap<SampleCurveCollectionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();

            _.CreateMap<SeriesEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.SeriesEntity>();

            // Plot axis, boundary and inject metadata variable pairs, copied by name.
            _.CreateMap<AxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.AxisSettingsEntity>();

            _.CreateMap<AxisSettingEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.AxisSettingEntity>();

            _.CreateMap<BoundariesEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.BoundariesEntity>();

            _.CreateMap<BoundaryEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.BoundaryEntity>();

            _.CreateMap<InjectMetadataVariableEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.InjectMetadataVariableEntity>();

            // Plot item pair, also used through the ItemEntityBase Include.
            _.CreateMap<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.PlotEntity>();

            // Analysed curves held as CurveAnalysisCurveEntity become the version 13 EC50 or PLA
            // curve, chosen by run-time type.
            _.CreateMap<CurveAnalysisCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
               .Include<Ec50CurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
               .Include<PlaCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();

            // These two ForMember rules are the only place where a member changes from bool to an
            // enum. Normalize true becomes Normalized and false becomes None; IsLogarithmic true
            // becomes Logarithmic and false becomes Factor. PlaModelEntity and Ec50ModelEntity are
            // included, so their pairs inherit both rules. For example, a version 12 PLA model
            // with Normalize = false and IsLogarithmic = true converts to None and Logarithmic.
            _.CreateMap<CurveAnalysisModelEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
               .ForMember(dest => dest.Normalize,
                    opts => opts.MapFrom(src => GetNormalizationMode(src.Normalize))) // --> custom enum mapping
               .ForMember(dest => dest.RelativePotencyType, opts => opts.MapFrom(src => GetRelativePotencyType(src.IsLogarithmic))) // --> custom enum mapping
               .Include<PlaModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
               .Include<Ec50ModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();

            // Curve analysis settings copy by name.
            _.CreateMap<CurveAnalysisSettingsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();

            // EC50 curve, group, model and result column pairs. The model pair also receives the
            // inherited bool-to-enum rules from its base.
            _.CreateMap<Ec50CurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();

            _.CreateMap<Ec50GroupEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();

            _.CreateMap<Ec50ModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();

            _.CreateMap<Ec50ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();

            // Both relative potency confidence bounds are set to NaN on every converted EC50
            // result, whatever the source object holds. Version 13 code therefore reads NaN for
            // these bounds on any upgraded EC50 result. The explicit rules also count as
            // configured for the validity check in the constructor.
            _.CreateMap<Ec50ResultModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>()
               .ForMember(dest => dest.LowRelativePotencyConfidenceInterval, opts => opts.MapFrom(src => double.NaN)) // --> custom double mapping
               .ForMember(dest => dest.HighRelativePotencyConfidenceInterval, opts => opts.MapFrom(src => double.NaN)); // --> custom double mapping

            // EC50 setting columns, included in the curve source hierarchy, copy by name.
            _.CreateMap<Ec50SettingColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();

            // PLA curve and model pairs. Like the EC50 model, the PLA model inherits the Normalize
            // and RelativePotencyType rules from the base model pair.
            _.CreateMap<PlaCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();

            _.CreateMap<PlaModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();

            // PLA result columns, included in the curve source hierarchy, copy by name.
            _.CreateMap<PlaResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();

            // Same NaN rule as the EC50 result model. An upgraded PLA result reads NaN for both
            // relative potency confidence bounds, whatever the version 12 object held.
            _.CreateMap<PlaResultModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>()
               .ForMember(dest => dest.LowRelativePotencyConfidenceInterval, opts => opts.MapFrom(src => double.NaN)) // --> custom double mapping
               .ForMember(dest => dest.HighRelativePotencyConfidenceInterval, opts => opts.MapFrom(src => double.NaN)); // --> custom double mapping

            // PLA settings columns and settings model copy by name.
            _.CreateMap<PlaSettingsColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();

            _.CreateMap<PlaSettingsModelEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();

            // Normalized curve analysis point sources are named in the CurveSourceEntity Include
            // list.
            _.CreateMap<NormalizedCurveAnalysisSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();

            // Right axis settings, plot GUI state and plot variables, copied by name.
            _.CreateMap<RightAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.RightAxisSettingsEntity>();

            _.CreateMap<PlotGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.PlotGuiStateEntity>();

            _.CreateMap<VariableEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.VariableEntity>();

            // Plot data labels, qualified for the same ambiguity as the kinetics DataLabelsEntity
            // pair.
            _.CreateMap<Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.DataLabelsEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.DataLabelsEntity>();

            // Plot point source pairs for boundary values, current X values and formula points.
            // All three are named in the CurveSourceEntity Include list.
            _.CreateMap<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity
            >();

            _.CreateMap<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>
                ();

            _.CreateMap<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>
                ();

            // Ranking cut-off settings, copied by name.
            _.CreateMap<RankingEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.RankingCutOff.RankingEntity>();

            // Report point adjustment pairs: adjusted model base, control adjustment with its
            // table and rows, blank subtraction with its table and rows, and control type list
            // items.
            _.CreateMap<AdjustedModelBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity
            >();

            _.CreateMap<AdjustmentForControlEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>
                ();

            _.CreateMap<AdjustmentForControlTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();

            _.CreateMap<AdjustmentForControlTableRowEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();

            _.CreateMap<BlankSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();

            _.CreateMap<BlankSubtractionTableEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();

            _.CreateMap<BlankSubtractionTableRowEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();

            _.CreateMap<ListItemControlTypeEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();

            // ReportPointAdjustmentEntity is registered twice in a row. Additive type map creation
            // merges the two registrations, neither of which has member rules, into one map.
            _.CreateMap<ReportPointAdjustmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

            _.CreateMap<ReportPointAdjustmentEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

            // Sensorgram section: chart tabs, the sensorgram item used through the ItemEntityBase
            // Include, and its GUI state.
            _.CreateMap<ChartTabEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.ChartTabEntity>();

            _.CreateMap<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.SensorgramEntity>();

            _.CreateMap<SensorgramGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();

            // Subtracted curve point sources close the CurveSourceEntity Include list.
            _.CreateMap<SubtractedCurvesPointSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

            // Curve and cycle subtraction settings, copied by name.
            _.CreateMap<CurveSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity>
                ();

            _.CreateMap<CycleSubtractionEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();

            // Concentration section. ConcentrationEntity also appears in the ItemEntityBase
            // Include list, and ConcentrationColumnSourceEntity appears in the CurveSourceEntity
            // list.
            _.CreateMap<ConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationEntity>();

            // Calibration curves, trends and their enum types. The enum types are registered
            // directly as pairs, like ParameterFitTypeDal in the expression section.
            _.CreateMap<CalibrationCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.CalibrationCurveEntity>();

            _.CreateMap<CalibrationCurveTypeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.CalibrationCurveTypeDal>();

            _.CreateMap<CalibrationExpressionTypeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.CalibrationExpressionTypeDal>();

            _.CreateMap<CalibrationTrendCurveEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.CalibrationTrendCurveEntity>();

            _.CreateMap<CalibrationTrendEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.CalibrationTrendEntity>();

            _.CreateMap<CalibrationTrendTypeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.CalibrationTrendTypeDal>();

            // Channel normalization and its factors, copied by name.
            _.CreateMap<ChannelNormalizationEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ChannelNormalizationEntity>();

            _.CreateMap<ChannelNormalizationFactorEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();

            // Concentration chart, column source, groups and grouping mode, copied by name.
            _.CreateMap<ConcentrationChartEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationChartEntity>();

            _.CreateMap<ConcentrationColumnSourceEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();

            _.CreateMap<ConcentrationGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationGroupEntity>();

            _.CreateMap<ConcentrationGroupingModeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationGroupingModeDal>();

            // Concentration GUI state, values and the value and measured value enum types.
            _.CreateMap<ConcentrationGuiStateEntity,
                    Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationGuiStateEntity>();

            _.CreateMap<ConcentrationValueEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationValueEntity>();

            _.CreateMap<ConcentrationValueTypeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.ConcentrationValueTypeDal>();

            _.CreateMap<MeasuredValueTypeDal, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.MeasuredValueTypeDal>();

            // Last pairs: concentration points, point results and trend points. New concentration
            // types belong in this run, next to the other concentration pairs.
            _.CreateMap<PointEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.PointEntity>();

            _.CreateMap<PointResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.PointResultsEntity>();

            _.CreateMap<TrendPointEntity, Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration.TrendPointEntity>();
        }
    }
}
