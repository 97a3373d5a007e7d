/*
 * Converts a version 13 evaluation entity graph into the matching version 14 types through a
 * single AutoMapper configuration that the constructor builds and validates once. Most type pairs
 * are copied member by member under the same names. A handful of cases go through the static
 * helpers below. Report tool strings on the evaluation entity become two export objects in an
 * after-map step. Fit types, PLA and Ec50 column types and normalization types are translated
 * explicitly, enum-typed filter keys are switched on their runtime enum type, and some members get
 * fixed values. Include chains keep each object's runtime subtype in the output, and Convert maps
 * a whole root in one Map call.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Sensorgram.CurveSubtraction;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version13To14
{
    /// <summary>
    /// Holds no state besides the mapper, so one instance can convert any number of roots once it
    /// is constructed.
    /// </summary>
    public class EvaluationEntityConverterVersion13To14
    {
        /// <summary>
        /// Assigned once, at the end of the constructor, and only after the configuration passes
        /// validation; every Convert call reuses it.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Registers every type pair before AssertConfigurationIsValid runs. A missing map, or a
        /// version 14 destination member with neither a same-named source member nor a ForMember or
        /// Ignore, makes construction throw. Adding a member to a version 14 type therefore means
        /// either giving it a matching version 13 member or configuring it here.
        /// </summary>
        public EvaluationEntityConverterVersion13To14()
        {
            var mapperConfiguration = new MapperConfiguration(cfg =>
            {
                // A null collection on the version 13 side stays null in version 14 instead of
                // becoming an empty collection, so readers of converted entities still meet null
                // lists wherever the source had them.
                cfg.AllowNullCollections = true;
                // A null source object yields a null destination member rather than a newly
                // constructed empty object, so absent sub-entities stay absent after conversion.
                cfg.AllowNullDestinationValues = true;
                // Lets one source and destination pair be registered more than once, with the
                // registrations combined. RangeEntity and ChartRangesEntity each appear twice
                // below, once with the remove-ranges maps and once with the kinetics settings
                // maps.
                cfg.Advanced.AllowAdditiveTypeMapCreation = true;

                // Entry map used by Convert; the root has no custom member setup, so all its
                // content flows through the pairs registered below.
                cfg.CreateMap<EvaluationEntityRoot, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot>();

                // Include makes a member declared as ItemEntityBase pick the map of its runtime
                // type. For example, a KineticsEntity held in such a member comes out as the
                // version 14 KineticsEntity rather than a bare base instance. Each of the five
                // included pairs also has its own CreateMap further down, and those derived maps
                // inherit any member configuration given on this base map.
                cfg.CreateMap<ItemEntityBase, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntity>()
                    .Include<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.SensorgramEntity>()
                    .Include<ConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationEntity>();

                // The four report-tool source members have no same-named destination members and
                // the two export destinations have no same-named source members. DoNotValidate and
                // Ignore keep validation from rejecting them. ConvertEvaluationEntityAfterMap then
                // builds both exports from those four source values once the ordinary members have
                // been copied.
                cfg.CreateMap<EvaluationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntity>()
                    .ForSourceMember(src => src.ReportToolSettings, opts => opts.DoNotValidate())
                    .ForSourceMember(src => src.ApplyReportToolSettingsAsMethod, opts => opts.DoNotValidate())
                    .ForSourceMember(src => src.ReportToolPortableDocumentFormatSettings, opts => opts.DoNotValidate())
                    .ForSourceMember(src => src.ApplyReportToolPortableDocumentFormatSettingsAsMethod, opts => opts.DoNotValidate())
                    .ForMember(dest => dest.PowerPointExport, opts => opts.Ignore())
                    .ForMember(dest => dest.PortableDocumentFormatExport, opts => opts.Ignore())
                    .AfterMap(ConvertEvaluationEntityAfterMap);

                // Common blank subtraction key and settings pairs, copied by matching names; they
                // are distinct from the kinetics and plot blank subtraction types mapped further
                // down.
                cfg.CreateMap<BlankDefinitionTypeKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
                cfg.CreateMap<BlankSubtractionSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

                // Chart caption, settings and color choice pairs need no custom setup; every
                // version 14 member of these types is matched by name or validation would fail at
                // construction.
                cfg.CreateMap<ChartCaptionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
                cfg.CreateMap<ChartSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
                cfg.CreateMap<ColorByChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

                // Filter, section and item entities copy by name; the polymorphic item keys they
                // hold are resolved by the key hierarchy that follows.
                cfg.CreateMap<CurveFilterEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
                cfg.CreateMap<CurveFilterSectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
                cfg.CreateMap<CurveFilterSectionItemEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
                // Filter keys keep their subtype: a key that is a concentrations, float, integer,
                // string or enum key at runtime is mapped through its own derived map even when
                // held as the base key type. Only the enum key needs member-level setup.
                cfg.CreateMap<CurveFilterSectionItemKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                    .Include<CurveFilterSectionItemConcentrationsKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                    .Include<CurveFilterSectionItemFloatKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                    .Include<CurveFilterSectionItemIntegerKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                    .Include<CurveFilterSectionItemStringKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                    .Include<CurveFilterSectionItemEnumKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();

                // These derived key maps must be registered because the Include calls on the base
                // key refer to them; without them the constructor's validation would have no map
                // to resolve each include to.
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
                cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
                // Value is declared as a plain Enum, so its runtime type decides the target type.
                // ConvertToTargetEnum switches on that runtime type and returns the version 14
                // enum of the same kind. A key holding an enum type outside its switch throws
                // during Convert and aborts the whole conversion.
                cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>().ForMember(dest => dest.Value, opts =>
                {
                    opts.MapFrom(src => ConvertToTargetEnum(src.Value));
                });

                // The version 14 group is created through its two-argument constructor with
                // GroupKey and LongGroupKey. AutoMapper then still maps the remaining members onto
                // that constructed object.
                cfg.CreateMap<CurveGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
                // InjectionGroupingChoiceEntity is included here and itself includes
                // UserDefinedVariableGroupingChoiceEntity. So a user-defined-variable choice held
                // in a GroupingChoiceEntity member passes down two Include levels to its own map.
                cfg.CreateMap<GroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                    .Include<InjectionGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
                // Grouping entities copy by name; their choice members resolve through the
                // grouping choice hierarchy above.
                cfg.CreateMap<GroupingEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
                cfg.CreateMap<InjectionGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                    .Include<UserDefinedVariableGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                // Thumbnail axis, log axis and settings pairs are plain name-matched copies.
                cfg.CreateMap<ThumbnailAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
                cfg.CreateMap<ThumbnailLogAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
                cfg.CreateMap<ThumbnailSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
                // Bottom of the grouping choice chain; both the grouping choice and injection
                // grouping choice maps resolve to this map for this runtime type.
                cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

                // Injection identifiers copy by name, including the combined variable and response
                // injections entity.
                cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                cfg.CreateMap<InjectionTypeAndIndexEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
                cfg.CreateMap<VariableAndResponseInjectionsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

                // Export entities form a two-level hierarchy. The five entries included here
                // include the evaluation-item base. That base in turn includes the kinetics, plot,
                // sensorgram and concentration exports, so any of the nine concrete export kinds
                // held as the export base keeps its kind.
                cfg.CreateMap<EvaluationExportBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                    .Include<EvaluationExportEvaluationItemBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportPropertiesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                    .Include<EvaluationExportReportPointTableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                    .Include<EvaluationExportAuditTrailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                    .Include<EvaluationExportSolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                // Mapped on its own; it is not part of the export base hierarchy, so it has no
                // Include link to the export item types.
                cfg.CreateMap<EvaluationExportEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
                // Middle level of the export hierarchy; it is itself reached from the export base
                // Include list and forwards to the four evaluation item exports below.
                cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportKineticsAffinityEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                    .Include<EvaluationExportPlotEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                    .Include<EvaluationExportSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>()
                    .Include<EvaluationExportConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
                // Derived export maps that the Include lists above resolve to; each must exist or
                // validation in the constructor fails.
                cfg.CreateMap<EvaluationExportKineticsAffinityEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
                cfg.CreateMap<EvaluationExportPlotEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
                cfg.CreateMap<EvaluationExportPropertiesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
                cfg.CreateMap<EvaluationExportReportPointTableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
                cfg.CreateMap<EvaluationExportSensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
                cfg.CreateMap<EvaluationExportSolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                cfg.CreateMap<EvaluationExportConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();
                cfg.CreateMap<EvaluationExportAuditTrailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();

                cfg.CreateMap<EvaluationTemplateMessageEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

                // Marker assignments and their collection entity copy by name, as do the marker
                // definitions that follow.
                cfg.CreateMap<MarkerAssignmentEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
                cfg.CreateMap<MarkerAssignmentsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

                cfg.CreateMap<MarkerDefinitionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
                cfg.CreateMap<MarkerDefinitionsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

                // Report point definitions copy by name; the report point keys used by alignments
                // are mapped separately with the sensorgram chart types.
                cfg.CreateMap<ReportPointDefinitionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

                // Sensorgram chart and its settings are name-matched copies; alignments inside
                // them resolve through the alignment detail hierarchy that follows.
                cfg.CreateMap<SensorgramChartEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
                cfg.CreateMap<SensorgramChartSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();
                // An alignment detail held as the base type comes out as the version 14 injection
                // or report point detail according to its runtime type.
                cfg.CreateMap<AlignmentDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                    .Include<InjectionDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                    .Include<ReportPointDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
                cfg.CreateMap<AlignmentEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();
                cfg.CreateMap<AlignmentsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();
                // Derived maps that the alignment detail Include list resolves to.
                cfg.CreateMap<InjectionDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
                cfg.CreateMap<ReportPointDetailEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
                cfg.CreateMap<ReportPointKeyEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();
                cfg.CreateMap<ShowReportPointChoiceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                cfg.CreateMap<ShowReportPointChoicesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

                // Solvent correction curve and entity pairs copy by name.
                cfg.CreateMap<SolventCorrectionCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
                cfg.CreateMap<SolventCorrectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

                // Table columns and sort order copy by name; the curve sources they refer to go
                // through the large source hierarchy that follows.
                cfg.CreateMap<ColumnsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
                cfg.CreateMap<SortOrderEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();
                // The largest hierarchy in the configuration. Fourteen source subtypes from the
                // table, plot, concentration, curve analysis and sensorgram namespaces all include
                // from the table CurveSourceEntity, so a column source of any of these kinds keeps
                // its kind. A new subtype needs both an Include here and its own CreateMap for its
                // kind to be kept.
                cfg.CreateMap<CurveSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                    .Include<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                    .Include<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                    .Include<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                    .Include<UserDefinedVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                    .Include<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                    .Include<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                    .Include<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                    .Include<ConcentrationColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                    .Include<PlaResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                    .Include<Ec50ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                    .Include<PlaSettingsColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                    .Include<Ec50SettingColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                    .Include<NormalizedCurveAnalysisSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                    .Include<SubtractedCurvesPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                // Derived maps for the four table sources in this list; the remaining included
                // subtypes are registered with their plot, concentration and sensorgram groups
                // further down.
                cfg.CreateMap<GeneralVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
                cfg.CreateMap<InjectVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
                cfg.CreateMap<ReportPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
                cfg.CreateMap<UserDefinedVariableSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

                // Variable edit types copy by name, covering column descriptions, edited steps and
                // units, chip spots, injection edits and user-defined variable columns.
                cfg.CreateMap<ColumnDescriptionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
                cfg.CreateMap<EditedConcentrationUnitEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
                cfg.CreateMap<EditedStepEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
                cfg.CreateMap<EvaluationPropertiesChipSpotEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
                cfg.CreateMap<InjectionDataEditEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
                cfg.CreateMap<InjectionEditEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
                cfg.CreateMap<StepEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
                cfg.CreateMap<VariableEditEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
                cfg.CreateMap<UserDefinedVariableColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

                // Remove-ranges pairs. RangeEntity and ChartRangesEntity are registered again
                // among the kinetics settings maps, which the additive map setting permits.
                cfg.CreateMap<RemoveRangesCurveSetEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();
                cfg.CreateMap<ChartRangesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
                cfg.CreateMap<RangeEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
                cfg.CreateMap<RemoveRangesCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();

                // The expression hierarchy is declared at two levels.
                // FourParameterExpressionEntity and SecondDegreePolynomialEntity appear under both
                // this base and ExpressionEntity, while LinearRegressionExpressionEntity is
                // reached only from this base.
                cfg.CreateMap<ExpressionBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                    .Include<ExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                    .Include<LinearRegressionExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                    .Include<FourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                    .Include<SecondDegreePolynomialEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

                // Expression bounds and expression messages copy by name.
                cfg.CreateMap<ExpressionBoundsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();
                cfg.CreateMap<ExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                    .Include<FourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                    .Include<SecondDegreePolynomialEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
                cfg.CreateMap<ExpressionMessageDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();
                // Every converted parameter gets CurveIndex 0, whatever the source holds.
                // CovariancesByCurve is not set by the mapper, so it keeps whatever the version 14
                // type gives it on construction. Both lines are needed for the constructor's
                // validation to pass.
                cfg.CreateMap<ExpressionParameterEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>()
                    .ForMember(dest => dest.CurveIndex, opts => opts.MapFrom(src => 0))
                    .ForMember(dest => dest.CovariancesByCurve, opts => opts.Ignore());
                // Derived expression maps that both expression Include lists resolve to.
                cfg.CreateMap<FourParameterExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();
                cfg.CreateMap<LinearRegressionExpressionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();
                // Converted value by value instead of by number, so the result does not depend on
                // the numeric values of either enum. A value other than Constant or Fit
                // throws.
                cfg.CreateMap<ParameterFitTypeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>()
                    .ConvertUsing((src, dest) => ConvertParameterFitTypeDal(src));
                cfg.CreateMap<SecondDegreePolynomialEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

                // Kinetics blank subtraction settings have their own version 14 target, separate
                // from the common blank subtraction settings mapped earlier.
                cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

                // Fit entity, results, settings and missing-parameter pairs copy by name.
                cfg.CreateMap<FitEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
                cfg.CreateMap<FitResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
                cfg.CreateMap<FitSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
                cfg.CreateMap<MissingParametersEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();

                // Parameter items, collections, templates and identifiers copy by name; fit types
                // inside expression parameters are translated by ConvertParameterFitTypeDal
                // instead.
                cfg.CreateMap<FittedParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
                cfg.CreateMap<ParameterFitOptionsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
                cfg.CreateMap<ReportParameterCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
                cfg.CreateMap<ReportParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
                cfg.CreateMap<TemplateParameterCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
                cfg.CreateMap<TemplateParameterItemEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();
                cfg.CreateMap<ParameterEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();
                cfg.CreateMap<ParameterIdentifierEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();

                // Result tables copy by name, and their columns keep their runtime kind through
                // the result column hierarchy that follows.
                cfg.CreateMap<ResultTableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();
                // A result column held as the base type comes out as the version 14 general,
                // inject, parameter definition, quality or user-defined variable column according
                // to its runtime type.
                cfg.CreateMap<ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                    .Include<GeneralResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                    .Include<InjectResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                    .Include<ParameterDefinitionColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                    .Include<QualityResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                    .Include<UserDefinedVariableResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                // Derived result column maps that the Include list above resolves to.
                cfg.CreateMap<GeneralResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
                cfg.CreateMap<InjectResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
                cfg.CreateMap<ParameterDefinitionColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
                cfg.CreateMap<QualityResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                cfg.CreateMap<UserDefinedVariableResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

                // Result table templates and sort entries copy by name.
                cfg.CreateMap<ResultTableTemplate, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
                cfg.CreateMap<SortEntryEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

                // Kinetics settings pairs: affinity ranges, constant Rmax, curves, GUI state,
                // thumbnails, on/off rates, sample curve collections and series.
                cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
                cfg.CreateMap<AffinityRangeEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
                cfg.CreateMap<ConstantRmaxEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
                cfg.CreateMap<KinCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
                // Also the target of the ItemEntityBase Include, so a kinetics item held in a
                // base-typed member is converted with this map.
                cfg.CreateMap<KineticsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();
                // Written with full names because a DataLabelsEntity type exists in both the
                // kinetics settings and plot namespaces imported above. The plot counterpart is
                // registered separately with the plot maps.
                cfg.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();
                cfg.CreateMap<KineticsGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
                cfg.CreateMap<KineticsThumbnailSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
                cfg.CreateMap<OnOffRateEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
                // Repeats the RangeEntity and ChartRangesEntity pairs already registered with the
                // remove-ranges maps; this relies on the additive type map setting.
                cfg.CreateMap<RangeEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
                cfg.CreateMap<ChartRangesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
                cfg.CreateMap<SampleCurveCollectionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
                cfg.CreateMap<SeriesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.SeriesEntity>();

                // Plot axis, boundary, inject metadata variable and right axis pairs copy by name.
                cfg.CreateMap<AxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.AxisSettingsEntity>();
                cfg.CreateMap<AxisSettingEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.AxisSettingEntity>();
                cfg.CreateMap<BoundariesEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.BoundariesEntity>();
                cfg.CreateMap<BoundaryEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.BoundaryEntity>();
                cfg.CreateMap<InjectMetadataVariableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.InjectMetadataVariableEntity>();
                // Also the target of the ItemEntityBase Include, so a plot item held in a
                // base-typed member is converted with this map.
                cfg.CreateMap<PlotEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.PlotEntity>();
                // FourParameterExpression comes from CreateFourParameterEntity, which returns
                // null. Through Include, Ec50 and PLA curves inherit this member setup, so every
                // converted curve analysis curve ends up with a null FourParameterExpression
                // regardless of its source.
                cfg.CreateMap<CurveAnalysisCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                    .Include<Ec50CurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                    .Include<PlaCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>()
                    .ForMember(dest => dest.FourParameterExpression,
                        opts => opts.MapFrom(src => CreateFourParameterEntity()));

                // A curve analysis model held as the base type comes out as the version 14 PLA or
                // Ec50 model according to its runtime type.
                cfg.CreateMap<CurveAnalysisModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                    .Include<PlaModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                    .Include<Ec50ModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
                // Curve analysis settings copy by name.
                cfg.CreateMap<CurveAnalysisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();
                // Inherits the FourParameterExpression setup from the curve analysis curve map
                // through Include.
                cfg.CreateMap<Ec50CurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();
                cfg.CreateMap<Ec50GroupEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();
                cfg.CreateMap<Ec50ModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
                // The column type goes through ConvertEc50ColumnType rather than a plain member
                // copy, so the confidence-interval value is redirected as that method describes.
                cfg.CreateMap<Ec50ResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                    .ForMember(dest => dest.Type,
                        opts => opts.MapFrom(src => ConvertEc50ColumnType(src.Type)));
                // Ec50 result models and setting columns copy by name; the setting column is also
                // one of the CurveSourceEntity subtypes.
                cfg.CreateMap<Ec50ResultModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();
                cfg.CreateMap<Ec50SettingColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();
                // Like the Ec50 curve, inherits the FourParameterExpression setup from the curve
                // analysis curve map.
                cfg.CreateMap<PlaCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
                // Normalize goes through ConvertNormalizationType instead of a member copy.
                cfg.CreateMap<PlaModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                    .ForMember(dest => dest.Normalize,
                        opts => opts.MapFrom(src => ConvertNormalizationType(src.Normalize)));
                // The PLA column type goes through ConvertPlaColumnType, which handles the
                // confidence-interval value before falling back to name-based mapping.
                cfg.CreateMap<PlaResultColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                    .ForMember(dest => dest.Type,
                        opts => opts.MapFrom(src => ConvertPlaColumnType(src.Type)));
                // PLA result models, settings columns and settings models copy by name.
                cfg.CreateMap<PlaResultModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();
                cfg.CreateMap<PlaSettingsColumnEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();
                cfg.CreateMap<PlaSettingsModelEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();
                // Written with the full name, though the same type appears by its short name in
                // the CurveSourceEntity Include list. That Include resolves to this map.
                cfg.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();
                // Right axis settings, plot GUI state and variables copy by name.
                cfg.CreateMap<RightAxisSettingsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.RightAxisSettingsEntity>();
                cfg.CreateMap<PlotGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.PlotGuiStateEntity>();
                cfg.CreateMap<VariableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.VariableEntity>();
                // Plot counterpart of the fully qualified kinetics DataLabelsEntity pair.
                cfg.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.DataLabelsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.DataLabelsEntity>();
                // Plot point sources included in the CurveSourceEntity hierarchy; these are the
                // maps those includes resolve to.
                cfg.CreateMap<BoundaryValuesSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
                cfg.CreateMap<CurrentXValueSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
                cfg.CreateMap<FormulaPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();
                // Ranking cut-off entities copy by name.
                cfg.CreateMap<RankingEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.RankingCutOff.RankingEntity>();
                // Report point adjustment types copy by name, including the control and blank
                // subtraction tables and their rows.
                cfg.CreateMap<AdjustedModelBaseEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
                cfg.CreateMap<AdjustmentForControlEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
                cfg.CreateMap<AdjustmentForControlTableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
                cfg.CreateMap<AdjustmentForControlTableRowEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
                cfg.CreateMap<BlankSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
                cfg.CreateMap<BlankSubtractionTableEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
                cfg.CreateMap<BlankSubtractionTableRowEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
                cfg.CreateMap<ListItemControlTypeEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
                cfg.CreateMap<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
                cfg.CreateMap<ReportPointAdjustmentEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

                // Chart tabs and sensorgram GUI state copy by name.
                cfg.CreateMap<ChartTabEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.ChartTabEntity>();
                // Also the target of the ItemEntityBase Include, so a sensorgram item held in a
                // base-typed member is converted with this map.
                cfg.CreateMap<SensorgramEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.SensorgramEntity>();
                cfg.CreateMap<SensorgramGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();
                // Sensorgram point source that the CurveSourceEntity Include list resolves to.
                cfg.CreateMap<SubtractedCurvesPointSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

                // Curve and cycle subtraction settings copy by name.
                cfg.CreateMap<CurveSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();
                cfg.CreateMap<CycleSubtractionEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();

                // Also the target of the ItemEntityBase Include, so a concentration item held in a
                // base-typed member is converted with this map.
                cfg.CreateMap<ConcentrationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationEntity>();
                cfg.CreateMap<CalibrationCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.CalibrationCurveEntity>();
                // Concentration enum pairs are registered as plain maps with no converter, unlike
                // ParameterFitTypeDal, which is translated value by value.
                cfg.CreateMap<CalibrationCurveTypeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.CalibrationCurveTypeDal>();
                cfg.CreateMap<CalibrationExpressionTypeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.CalibrationExpressionTypeDal>();
                cfg.CreateMap<CalibrationTrendCurveEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.CalibrationTrendCurveEntity>();
                cfg.CreateMap<CalibrationTrendEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.CalibrationTrendEntity>();
                cfg.CreateMap<CalibrationTrendTypeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.CalibrationTrendTypeDal>();
                // Channel normalization and its factors copy by name.
                cfg.CreateMap<ChannelNormalizationEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ChannelNormalizationEntity>();
                cfg.CreateMap<ChannelNormalizationFactorEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();
                cfg.CreateMap<ConcentrationChartEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationChartEntity>();
                // Concentration column source that the CurveSourceEntity Include list resolves to.
                cfg.CreateMap<ConcentrationColumnSourceEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();
                cfg.CreateMap<ConcentrationGroupEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationGroupEntity>();
                cfg.CreateMap<ConcentrationGroupingModeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationGroupingModeDal>();
                cfg.CreateMap<ConcentrationGuiStateEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationGuiStateEntity>();
                cfg.CreateMap<ConcentrationValueEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationValueEntity>();
                cfg.CreateMap<ConcentrationValueTypeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationValueTypeDal>();
                cfg.CreateMap<MeasuredValueTypeDal, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.MeasuredValueTypeDal>();
                // Concentration points, point results and trend points copy by name.
                cfg.CreateMap<PointEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.PointEntity>();
                cfg.CreateMap<PointResultsEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.PointResultsEntity>();
                cfg.CreateMap<TrendPointEntity, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.TrendPointEntity>();
            });

            // Checks every registered map at once, so constructing a converter throws on an
            // unmapped destination member or a missing included map. Configuration mistakes
            // therefore surface before any data is converted rather than partway through a
            // conversion.
            mapperConfiguration.AssertConfigurationIsValid();

            // Runs only if validation did not throw, so _mapper is never created from a
            // configuration that failed the check.
            _mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Runs after all ordinary members of the evaluation entity have been copied, and is the
        /// only place the two ignored export members are set. Each export takes its settings string
        /// and apply-as-method flag straight from the matching version 13 pair. PowerPointExport
        /// reads the ReportToolSettings members, and PortableDocumentFormatExport reads the
        /// ReportToolPortableDocumentFormatSettings members.
        /// </summary>
        private static void ConvertEvaluationEntityAfterMap(EvaluationEntity src, Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntity dest)
        {
            //Since export settings are not kept, we mimic the behaviour of previous versions and automatically apply settings
            var powerPointSettings = src.ReportToolSettings;
            // Null and empty strings both count as no settings; a string of only spaces counts as
            // settings, because IsNullOrEmpty does not trim. For example, a null
            // ReportToolSettings gives a preview Version of -1, while any non-empty text gives -2.
            var powerPointFormatHasSettings = !string.IsNullOrEmpty(powerPointSettings);
            // Created even when the source has no settings, so PowerPointExport is never null
            // after conversion; its Settings may still be null.
            dest.PowerPointExport = new Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity
            {
                Settings = powerPointSettings,
                ApplySettingsAsMethod = src.ApplyReportToolSettingsAsMethod,
                MethodPreview = CreateDefaultMethodPreview(powerPointFormatHasSettings)
            };

            // Same steps for the PDF export. The two exports are decided independently, so one may
            // carry settings and a -2 preview while the other has none and a -1 preview.
            var pdfSettings = src.ReportToolPortableDocumentFormatSettings;
            var pdfFormatHasSettings = !string.IsNullOrEmpty(pdfSettings);
            // Always created as well, so PortableDocumentFormatExport is never null after
            // conversion.
            dest.PortableDocumentFormatExport = new Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity
            {
                Settings = pdfSettings,
                ApplySettingsAsMethod = src.ApplyReportToolPortableDocumentFormatSettingsAsMethod,
                MethodPreview = CreateDefaultMethodPreview(pdfFormatHasSettings)
            };
        }

        /// <summary>
        /// Returns a new preview on each call, so the two exports never share a preview object or
        /// its Data list.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity CreateDefaultMethodPreview(bool hasSettings)
        {
            // Version is -2 when hasSettings is true and -1 otherwise; Data is always a new empty
            // list, so no converted preview holds any sections.
            return new Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity
            {
                Version = hasSettings ? -2 : -1,
                Data = new List<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>()
            };
        }

        /// <summary>
        /// Called through the ParameterFitTypeDal type map for each fit type met during Convert.
        /// Constant keeps its name, while Fit becomes FitLocal. The exception is not caught here,
        /// so one unexpected fit type aborts the conversion of the whole root.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal ConvertParameterFitTypeDal(ParameterFitTypeDal src)
        {
            switch (src)
            {
                case ParameterFitTypeDal.Constant:
                    return Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal.Constant;

                case ParameterFitTypeDal.Fit:
                    return Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal.FitLocal;

                // Reached for any value other than the two named cases, including a number cast to
                // the enum that matches no name.
                default:
                    throw new ArgumentException("Invalid argument.", nameof(src));
            }
        }

        /// <summary>
        /// Get a version of <see cref="EvaluationEntityRoot"/> in the version 14 entity format.
        /// </summary>
        /// <returns>
        /// A copy of the given <paramref name="sourceVersionEvaluationEntityRoot"/> in the version 14 entity format.
        /// </returns>
        public Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot Convert(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Delegates straight to the mapper, so the result is a new version 14 graph built
            // entirely by the type maps registered in the constructor.
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// The generic Map call names only the destination type, so the mapper looks up the type
        /// map from the source object's runtime type.
        /// </summary>
        private Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Switches on the runtime type of the boxed enum. FlowCellTypeDal, ControlTypeDal,
        /// SensorgramTypeDal and StepPurposeTypeDal each go through EnumConverter.MapByNameFast to
        /// the version 14 type of the same name. The result is returned as Enum so it fits the
        /// destination Value member.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            switch (src)
            {
                case FlowCellTypeDal srcItem:
                    return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(srcItem);

                case ControlTypeDal srcItem:
                    return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(srcItem);

                case SensorgramTypeDal srcItem:
                    return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(srcItem);

                case StepPurposeTypeDal srcItem:
                    return EnumConverter.MapByNameFast<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(srcItem);

                // Any other enum type ends here, and so does null, since a null value matches no
                // type pattern; the exception fails the whole Convert call.
                default:
                    throw new ArgumentException("not supported enum", nameof(src));
            }
        }

        /// <summary>
        /// RelativePotencyConfidenceInteval becomes ConfidenceIntervalLow directly instead of going through the by-name mapping,
        /// which is used for every other value.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaResultsColumnTypeDal ConvertPlaColumnType(PlaResultsColumnTypeDal type)
        {
            // Checked before the by-name step, so this value never reaches
            // EnumConverter.MapByName; every other PLA column type is mapped by name.
            if (type == PlaResultsColumnTypeDal.RelativePotencyConfidenceInteval)
            {
                return Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaResultsColumnTypeDal.ConfidenceIntervalLow;
            }

            return EnumConverter.MapByName<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.PlaResultsColumnTypeDal>(type);
        }

        /// <summary>
        /// RelativePotencyConfidenceInteval becomes ConfidenceIntervalLow directly, and every other value is
        /// mapped by name.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ResultsColumnTypeDal ConvertEc50ColumnType(Ec50ResultsColumnTypeDal type)
        {
            // Same ordering as the PLA column conversion: the explicit comparison runs first, so
            // only the remaining values go through EnumConverter.MapByName.
            if (type == Ec50ResultsColumnTypeDal.RelativePotencyConfidenceInteval)
            {
                return Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ResultsColumnTypeDal.ConfidenceIntervalLow;
            }

            return EnumConverter.MapByName<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.Ec50ResultsColumnTypeDal>(type);
        }

        /// <summary>
        /// Normalized is returned directly, and every other value is mapped by
        /// name.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.NormalizationTypeDal ConvertNormalizationType(NormalizationTypeDal type)
        {
            // The comparison runs before EnumConverter is called, so Normalized never takes the
            // by-name path.
            if (type == NormalizationTypeDal.Normalized)
            {
                return Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.NormalizationTypeDal.Normalized;
            }

            return EnumConverter.MapByName<Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis.NormalizationTypeDal>(type);
        }

        /// <summary>
        /// Ignores the source and always returns null. It is the value source for
        /// FourParameterExpression on the curve analysis curve map, and so, through Include, on
        /// every Ec50 and PLA curve as well.
        /// </summary>
        private static Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity CreateFourParameterEntity()
        {
            return null;
        }
    }
}
