/*
 * Upgrades a stored evaluation tree from its version-14 entity classes to the matching version-15
 * classes. It uses one AutoMapper configuration built in the constructor, plus hand-written
 * helpers for members whose shape changed. The constructor registers every type pair and adds
 * Include chains, so a derived item maps to its derived target. It also adds overrides for
 * injection keys, alignments, GUI dashboard layouts and new fields that get fixed defaults.
 * Convert maps the root first, then walks the mapped children so that sensorgrams sharing one
 * remove-ranges set each get their own copy. The validated mapper is built once per instance and
 * reused by every Convert call on that instance.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ReportTool;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.CurvePointSource;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version14To15
{
    /// <summary>
    /// Building and validating the whole configuration is the costly step and happens once per
    /// instance. A map that cannot be validated throws from the constructor, not from a later
    /// Convert call.
    /// </summary>
    public class EvaluationEntityConverterVersion14To15
    {
        /// <summary>
        /// Set once, at the end of the constructor, from the validated configuration, and never
        /// replaced. Every CreateMap, ForMember and ConvertUsing rule below reaches callers only
        /// through this field.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Short type names on the left resolve through the version-14 using directives. Targets
        /// are spelled out with full namespaces because version 15 reuses the same class names.
        /// Nested types get their own CreateMap so that mapping a parent object can reach them.
        /// </summary>
        public EvaluationEntityConverterVersion14To15()
        {
            // All options and maps are declared inside this one lambda. The resulting
            // MapperConfiguration is fixed once constructed, so no map can be added after the
            // mapper exists.
            var config = new MapperConfiguration(cfg =>
            {
                // A null collection in a version-14 object stays null in the version-15 object
                // instead of becoming an empty list. RepairRemoveRanges and Clone read Items and
                // RemovedRanges through LINQ, so a shared set whose list stayed null would make
                // them throw ArgumentNullException.
                cfg.AllowNullCollections = true;
                // Null reference members in the source are copied as null rather than replaced by
                // newly created default objects.
                cfg.AllowNullDestinationValues = true;
                // Lets one type pair be registered more than once, with the registrations merged
                // into a single map. RangeEntity and ChartRangesEntity are each registered twice
                // below, once by short name and once by their full version-14 name.
                cfg.Advanced.AllowAdditiveTypeMapCreation = true;

                // Entry point of the graph: MapEvalEntityRootSourceToTarget maps this pair, and
                // every other map is reached through the root's members.
                cfg.CreateMap<EvaluationEntityRoot, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot>();

                // Maps the item base polymorphically. When a child's runtime type is one of the
                // five Included types, AutoMapper uses that derived map and creates the derived
                // version-15 object. RepairRemoveRanges relies on this, because OfType finds
                // version-15 SensorgramEntity children only if the mapper created them as that
                // type.
                cfg.CreateMap<Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.ItemEntityBase, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ItemEntityBase>()
                    .Include<EvaluationEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntity>()
                    .Include<KineticsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                    .Include<PlotEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotEntity>()
                    .Include<SensorgramEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramEntity>()
                    .Include<ConcentrationEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationEntity>();
                // Each Included pair also needs its own CreateMap, as here. The Include entry only
                // routes a base-typed member to this map and passes the base member settings down
                // to it.
                cfg.CreateMap<EvaluationEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntity>();

                // Name-matched copy. The version-15 class has the same name, so only the full
                // target namespace tells the two apart.
                cfg.CreateMap<BlankDefinitionTypeKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();

                // Blank subtraction settings copy member by member. Any nested type they contain
                // needs its own registered pair for the root mapping to reach it.
                cfg.CreateMap<BlankSubtractionSettingsEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

                // The chart settings pairs, caption, settings and colour choice, copy by name with
                // no overrides.
                cfg.CreateMap<ChartCaptionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();

                cfg.CreateMap<ChartSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();

                cfg.CreateMap<ColorByChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

                // The curve filter tree is a filter, its sections, section items and item keys.
                // Each level is registered, so the whole tree is rebuilt as new version-15
                // objects.
                cfg.CreateMap<CurveFilterEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();

                cfg.CreateMap<CurveFilterSectionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();

                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();

                cfg.CreateMap<CurveFilterSectionItemEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();

                // Filter keys are polymorphic. The five Includes let a list typed as the key base
                // keep each key's concrete kind, whether concentrations, float, integer, string or
                // enum, after conversion.
                cfg.CreateMap<CurveFilterSectionItemKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                    .Include<CurveFilterSectionItemConcentrationsKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                    .Include<CurveFilterSectionItemFloatKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                    .Include<CurveFilterSectionItemIntegerKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                    .Include<CurveFilterSectionItemStringKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                    .Include<CurveFilterSectionItemEnumKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();

                // The derived key maps below are the targets the Includes above route to. Only the
                // enum key needs an extra rule.
                cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();

                cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();

                cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();

                cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();

                // The enum key's Value is typed as System.Enum, so the mapper cannot know the
                // target enum type, and ConvertToTargetEnum dispatches on the runtime type
                // instead. Any enum type other than the four it handles makes the whole conversion
                // fail with an ArgumentException.
                cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                    .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

                // The version-15 CurveGroupEntity is built through its two-argument constructor
                // from GroupKey and LongGroupKey. Its remaining members are then filled by the
                // usual name matching.
                cfg.CreateMap<CurveGroupEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));

                // Grouping choices form a chain. The base Includes injection choices, and the
                // injection map below Includes user-defined-variable choices, so a user-defined
                // choice reached through the base map still keeps its own type.
                cfg.CreateMap<GroupingChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                    .Include<InjectionGroupingChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();

                cfg.CreateMap<GroupingEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();

                cfg.CreateMap<InjectionGroupingChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                    .Include<UserDefinedVariableGroupingChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

                // Thumbnail axis, log-axis and settings pairs copy by name. Their log-axis variant
                // has its own pair rather than an Include under the axis map.
                cfg.CreateMap<ThumbnailAxisSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();

                cfg.CreateMap<ThumbnailLogAxisSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();

                cfg.CreateMap<ThumbnailSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();

                cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

                // Plain copies of the injection key types that appear inside report point keys and
                // filter items. The report-point alignment path in CopyAlignmentEntity builds
                // these by hand instead.
                cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();

                cfg.CreateMap<InjectionTypeAndIndexEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();

                // Both injections gain a sub-injection name in version 15, so the static Convert
                // overload builds them instead of name matching. DoNotValidate exempts the two
                // source members from source-member validation, since their values reach the
                // target only through the MapFrom calls.
                cfg.CreateMap<VariableAndResponseInjectionsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>()
                    .ForSourceMember(src => src.ResponseInjection, opts => opts.DoNotValidate())
                    .ForSourceMember(src => src.VariableInjection, opts => opts.DoNotValidate())
                    .ForMember(dest => dest.ResponseInjection, opts => opts.MapFrom(src => Convert(src.ResponseInjection)))
                    .ForMember(dest => dest.VariableInjection, opts => opts.MapFrom(src => Convert(src.VariableInjection)));

                // Export entries are polymorphic over two levels. The base Includes item-based
                // exports and four standalone kinds, and the item-based map below Includes
                // kinetics, plot, sensorgram and concentration exports.
                cfg.CreateMap<EvaluationExportBaseEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                    .Include<EvaluationExportEvaluationItemBaseEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportPropertiesEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                    .Include<EvaluationExportReportPointTableEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                    .Include<EvaluationExportAuditTrailEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>()
                    .Include<EvaluationExportSolventCorrectionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                // The export container maps by name. Its entries keep their concrete export kind
                // through the Include chain above.
                cfg.CreateMap<EvaluationExportEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();

                // Second level of the export hierarchy. A member typed as
                // EvaluationExportEvaluationItemBaseEntity lands here and is routed on to one of
                // its four concrete maps.
                cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                    .Include<EvaluationExportKineticsAffinityEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                    .Include<EvaluationExportPlotEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                    .Include<EvaluationExportSensorgramEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>()
                    .Include<EvaluationExportConcentrationEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();

                cfg.CreateMap<EvaluationExportKineticsAffinityEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();

                cfg.CreateMap<EvaluationExportPlotEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();

                cfg.CreateMap<EvaluationExportPropertiesEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();

                cfg.CreateMap<EvaluationExportReportPointTableEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();

                cfg.CreateMap<EvaluationExportSensorgramEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

                // Group selection settings for exports copy by name with no overrides.
                cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

                cfg.CreateMap<EvaluationExportSolventCorrectionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                cfg.CreateMap<EvaluationExportConcentrationEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportConcentrationEntity>();

                cfg.CreateMap<EvaluationExportAuditTrailEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportAuditTrailEntity>();

                // Template messages copy by name.
                cfg.CreateMap<EvaluationTemplateMessageEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

                // Marker assignments and marker definitions, each in single and collection form,
                // copy by name. The collection pairs map their item lists through the single-item
                // pairs.
                cfg.CreateMap<MarkerAssignmentEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();

                cfg.CreateMap<MarkerAssignmentsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

                cfg.CreateMap<MarkerDefinitionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();

                cfg.CreateMap<MarkerDefinitionsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

                // Version 14 report point definitions have no sub-injection name. Every definition
                // gets NamedSubInjectionTypeDal.A, the same value this class uses for injection
                // keys and report point keys.
                cfg.CreateMap<ReportPointDefinitionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>()
                    .ForMember(target => target.NamedSubInjection, opt => opt.MapFrom(src => Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.NamedSubInjectionTypeDal.A));

                // Alignments on a sensorgram chart are not mapped by the AlignmentsEntity pair
                // below but rebuilt by SetNormalizationEntity. That method also switches Y
                // normalization off when its alignment is NoAlignment.
                cfg.CreateMap<SensorgramChartEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>()
                    .ForMember(dest => dest.AlignmentsEntity, opts => opts.MapFrom(src => SetNormalizationEntity(src.AlignmentsEntity)));

                // ShowBoundaryLines has no source value, and every converted chart gets false,
                // whatever its other settings were.
                cfg.CreateMap<SensorgramChartSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>()
                    .ForMember(dest => dest.ShowBoundaryLines, opts => opts.MapFrom(src => false));

                // Alignment details are either injection or report-point details. These Includes
                // cover details mapped through this pair, while the sensorgram chart path copies
                // them in CopyAlignmentEntity.
                cfg.CreateMap<AlignmentDetailEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                    .Include<InjectionDetailEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                    .Include<ReportPointDetailEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

                cfg.CreateMap<AlignmentEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();

                // Wherever an AlignmentsEntity is mapped by this pair,
                // SelectedYAxisAlignmentNormalizeZero gets a fresh zero alignment.
                // GetNormalizationZeroEntity is called once for each mapped object.
                cfg.CreateMap<AlignmentsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>()
                    .ForMember(dest => dest.SelectedYAxisAlignmentNormalizeZero, opts => opts.MapFrom(src => GetNormalizationZeroEntity()));

                cfg.CreateMap<InjectionDetailEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();

                cfg.CreateMap<ReportPointDetailEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

                // Report point keys also take NamedSubInjectionTypeDal.A as a fixed value,
                // matching the report point definitions above.
                cfg.CreateMap<ReportPointKeyEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>()
                    .ForMember(dest => dest.NamedSubInjection,
                        opts => opts.MapFrom(src => Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.NamedSubInjectionTypeDal.A));

                // Report point display choices copy by name, both singly and as a collection.
                cfg.CreateMap<ShowReportPointChoiceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();

                cfg.CreateMap<ShowReportPointChoicesEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

                // Solvent correction curves and their container copy by name.
                cfg.CreateMap<SolventCorrectionCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();

                cfg.CreateMap<SolventCorrectionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

                // Table columns and sort order copy by name. The column sources inside them
                // resolve through the CurveSourceEntity family below.
                cfg.CreateMap<ColumnsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();

                cfg.CreateMap<SortOrderEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

                // Curve sources are the widest polymorphic family, with fourteen concrete kinds
                // covering table variables, plot point sources, concentration columns and
                // curve-analysis columns. The subtracted-curves source is the one kind whose
                // target class has a different name, SubtractionCurvePointSourceEntity.
                cfg.CreateMap<CurveSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                    .Include<GeneralVariableSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                    .Include<InjectVariableSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                    .Include<ReportPointSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                    .Include<UserDefinedVariableSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                    .Include<BoundaryValuesSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                    .Include<CurrentXValueSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                    .Include<FormulaPointSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                    .Include<ConcentrationColumnSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                    .Include<PlaResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                    .Include<Ec50ResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                    .Include<PlaSettingsColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                    .Include<Ec50SettingColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                    .Include<NormalizedCurveAnalysisSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                    .Include<SubtractedCurvesPointSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();

                // Concrete table source maps that the Includes above route to. Each copies by
                // name.
                cfg.CreateMap<GeneralVariableSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();

                cfg.CreateMap<InjectVariableSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();

                cfg.CreateMap<ReportPointSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();

                cfg.CreateMap<UserDefinedVariableSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

                // The variable edit entities, covering columns, edited units and steps, chip spot
                // properties, injection edits and user-defined columns, all copy by name with no
                // overrides.
                cfg.CreateMap<ColumnDescriptionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();

                cfg.CreateMap<EditedConcentrationUnitEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();

                cfg.CreateMap<EditedStepEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();

                cfg.CreateMap<EvaluationPropertiesChipSpotEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();

                cfg.CreateMap<InjectionDataEditEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();

                cfg.CreateMap<InjectionEditEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();

                cfg.CreateMap<StepEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();

                cfg.CreateMap<VariableEditEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();

                cfg.CreateMap<UserDefinedVariableColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

                // These pairs produce the remove-range sets that Convert inspects and may trim or
                // clone after mapping.
                cfg.CreateMap<RemoveRangesCurveSetEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();
                cfg.CreateMap<ChartRangesEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
                cfg.CreateMap<RangeEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
                cfg.CreateMap<RemoveRangesCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();

                // FourParameterExpressionEntity and SecondDegreePolynomialEntity are Included both
                // here and under ExpressionEntity. They keep their type whether a member is typed
                // as the base or as ExpressionEntity.
                cfg.CreateMap<ExpressionBaseEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                    .Include<ExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                    .Include<LinearRegressionExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                    .Include<FourParameterExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                    .Include<SecondDegreePolynomialEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

                // Expression bounds, messages and parameters copy by name.
                cfg.CreateMap<ExpressionBoundsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();

                cfg.CreateMap<ExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                    .Include<FourParameterExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                    .Include<SecondDegreePolynomialEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

                cfg.CreateMap<ExpressionMessageDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();

                cfg.CreateMap<ExpressionParameterEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();

                cfg.CreateMap<FourParameterExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();

                cfg.CreateMap<LinearRegressionExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();

                // ParameterFitTypeDal is registered like a class pair so that members of this type
                // map without a rule of their own.
                cfg.CreateMap<ParameterFitTypeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();

                cfg.CreateMap<SecondDegreePolynomialEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

                cfg.CreateMap<CustomLinearRegressionExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>();

                cfg.CreateMap<ExponentialFourParameterExpressionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>();

                cfg.CreateMap<StandardFourParameterExpressionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

                // Custom expressions have their own three-way Include chain, separate from the
                // ExpressionBaseEntity chain above.
                cfg.CreateMap<CustomExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.CustomExpressionEntity>()
                    .Include<CustomLinearRegressionExpressionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.CustomLinearRegressionExpressionEntity>()
                    .Include<ExponentialFourParameterExpressionEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExponentialFourParameterExpressionEntity>()
                    .Include<StandardFourParameterExpressionEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.StandardFourParameterExpressionEntity>();

                // Parameter name-value pairs copy by name.
                cfg.CreateMap<ExpressionParameterNameValuePairEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterNameValuePairEntity>();

                // The report tool and its method preview sections and parameters copy by name.
                cfg.CreateMap<ReportToolEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolEntity>();

                cfg.CreateMap<ReportToolMethodPreviewEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewEntity>();

                cfg.CreateMap<ReportToolMethodPreviewSectionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewSectionEntity>();

                cfg.CreateMap<ReportToolMethodPreviewParameterEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ReportTool.ReportToolMethodPreviewParameterEntity>();

                // Kinetics and affinity blank subtraction settings copy by name.
                cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

                cfg.CreateMap<FitEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.FitEntity>();

                // Version 14 fit results carry no U-value or quality-control results. Both are set
                // to new, empty objects, created separately for each mapped result rather than
                // left null.
                cfg.CreateMap<FitResultsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>()
                    .ForMember(dest => dest.UValueResults, opts => opts.MapFrom(_ => new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.UValueResultsEntity()))
                    .ForMember(dest => dest.QualityControlResults, opts => opts.MapFrom(_ => new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.QualityControl.QualityControlResultsEntity()));

                // Fit settings, missing parameters and the parameter collections and items below
                // copy by name.
                cfg.CreateMap<FitSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();

                cfg.CreateMap<MissingParametersEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();

                cfg.CreateMap<FittedParameterItemEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();

                cfg.CreateMap<ParameterFitOptionsEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();

                cfg.CreateMap<ReportParameterCollectionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();

                cfg.CreateMap<ReportParameterItemEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();

                cfg.CreateMap<TemplateParameterCollectionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();

                cfg.CreateMap<TemplateParameterItemEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

                cfg.CreateMap<ParameterEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();

                cfg.CreateMap<ParameterIdentifierEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();

                // The result table and its column family follow the same Include pattern: five
                // concrete column kinds, each with its own map below.
                cfg.CreateMap<ResultTableEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();

                cfg.CreateMap<ResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                    .Include<GeneralResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                    .Include<InjectResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                    .Include<ParameterDefinitionColumnEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                    .Include<QualityResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                    .Include<UserDefinedVariableResultColumnEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

                cfg.CreateMap<GeneralResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();

                cfg.CreateMap<InjectResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();

                cfg.CreateMap<ParameterDefinitionColumnEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();

                cfg.CreateMap<QualityResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();

                cfg.CreateMap<UserDefinedVariableResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

                // Result table templates and sort entries copy by name.
                cfg.CreateMap<ResultTableTemplate, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();

                cfg.CreateMap<SortEntryEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

                // Affinity range, constant Rmax, curve and series settings copy by name.
                // SeriesEntity has one extra rule further down.
                cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();

                cfg.CreateMap<AffinityRangeEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();

                cfg.CreateMap<ConstantRmaxEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();

                cfg.CreateMap<KinCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();

                // Kinetics entity map, also reached through the ItemEntityBase Include at the top.
                cfg.CreateMap<KineticsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();

                // Version 14 has two DataLabelsEntity classes, under KineticsAffinity.Settings and
                // under Plot, and both namespaces are imported above. Both sides are therefore
                // written with full names.
                cfg.CreateMap<Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();

                // The GUI state changes shape, so ConvertUsing hands the whole object to
                // ConvertKineticsGuiStateEntity and skips member mapping. The destination argument
                // is ignored, and a new object is returned each time.
                cfg.CreateMap<KineticsGuiStateEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>()
                    .ConvertUsing((src, dest) => ConvertKineticsGuiStateEntity(src));

                // IsQualityControlSymbolShown has no version-14 counterpart and is switched on for
                // every converted thumbnail setting.
                cfg.CreateMap<KineticsThumbnailSettingsEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>()
                    .ForMember(dest => dest.IsQualityControlSymbolShown,
                        opts => opts.MapFrom(src => true));

                cfg.CreateMap<OnOffRateEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();

                // Repeats the RangeEntity pair registered above, this time with the full
                // version-14 name. AllowAdditiveTypeMapCreation merges both registrations into one
                // map.
                cfg.CreateMap<Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();

                // Second registration of the ChartRangesEntity pair, merged in the same way.
                cfg.CreateMap<Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();

                // Sample curve collections copy by name.
                cfg.CreateMap<SampleCurveCollectionEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();

                // DoNotValidate exempts the source member Included from source-member validation.
                // All other series members map by name.
                cfg.CreateMap<SeriesEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.SeriesEntity>()
                    .ForSourceMember(src => src.Included, opts => opts.DoNotValidate());

                // The plot axis, boundary, inject metadata and plot entity pairs copy by name.
                // PlotEntity is also reached through the ItemEntityBase Include.
                cfg.CreateMap<AxisSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.AxisSettingsEntity>();

                cfg.CreateMap<AxisSettingEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.AxisSettingEntity>();

                cfg.CreateMap<BoundariesEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.BoundariesEntity>();

                cfg.CreateMap<BoundaryEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.BoundaryEntity>();

                cfg.CreateMap<InjectMetadataVariableEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.InjectMetadataVariableEntity>();

                cfg.CreateMap<PlotEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotEntity>();

                // Curve analysis curves and models each branch into Ec50 and Pla kinds through
                // Include, with the concrete maps listed below.
                cfg.CreateMap<CurveAnalysisCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                    .Include<Ec50CurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                    .Include<PlaCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();

                cfg.CreateMap<CurveAnalysisModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                    .Include<PlaModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                    .Include<Ec50ModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();

                // The curve analysis settings, group, result and settings-model pairs below copy
                // by name.
                cfg.CreateMap<CurveAnalysisSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();

                cfg.CreateMap<Ec50CurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();

                cfg.CreateMap<Ec50GroupEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();

                cfg.CreateMap<Ec50ModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();

                cfg.CreateMap<Ec50ResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();

                cfg.CreateMap<Ec50ResultModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();

                cfg.CreateMap<Ec50SettingColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>();

                cfg.CreateMap<PlaCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();

                cfg.CreateMap<PlaModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();

                cfg.CreateMap<PlaResultColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();

                cfg.CreateMap<PlaResultModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();

                cfg.CreateMap<PlaSettingsColumnEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();

                cfg.CreateMap<PlaSettingsModelEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>();

                cfg.CreateMap<NormalizedCurveAnalysisSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();

                cfg.CreateMap<RightAxisSettingsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.RightAxisSettingsEntity>();

                // Plot GUI state is rebuilt by ConvertPlotGuiStateEntity. As with the other GUI
                // states, member mapping is skipped entirely.
                cfg.CreateMap<PlotGuiStateEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotGuiStateEntity>()
                    .ConvertUsing((src, dest) => ConvertPlotGuiStateEntity(src));

                cfg.CreateMap<VariableEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.VariableEntity>();

                // Plot variant of DataLabelsEntity, written with full names for the same reason as
                // the kinetics one.
                cfg.CreateMap<Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.DataLabelsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.DataLabelsEntity>();

                // The plot point sources below are targets of the CurveSourceEntity Includes.
                cfg.CreateMap<BoundaryValuesSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();

                cfg.CreateMap<CurrentXValueSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();

                cfg.CreateMap<FormulaPointSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();

                // Ranking cut-off settings copy by name.
                cfg.CreateMap<RankingEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.RankingCutOff.RankingEntity>();

                // The report point adjustment pieces, covering control adjustments, blank
                // subtraction tables and rows and list item control types, copy by name.
                cfg.CreateMap<AdjustedModelBaseEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();

                cfg.CreateMap<AdjustmentForControlEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();

                cfg.CreateMap<AdjustmentForControlTableEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();

                cfg.CreateMap<AdjustmentForControlTableRowEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();

                cfg.CreateMap<BlankSubtractionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();

                cfg.CreateMap<BlankSubtractionTableEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();

                cfg.CreateMap<BlankSubtractionTableRowEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();

                cfg.CreateMap<ListItemControlTypeEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();

                // Every adjustment gets the RelativeResponse response type as a fixed value.
                cfg.CreateMap<ReportPointAdjustmentEntity,
                        Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>()
                    .ForMember(dest => dest.AdjustmentResponseType,
                        opts => opts.MapFrom(src => Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.ReportPointAdjustment.AdjustmentResponseTypeDal.RelativeResponse));

                // Sensorgram chart tabs copy by name.
                cfg.CreateMap<Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.ChartTabEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.ChartTabEntity>();

                // Sensorgram entity map. RepairRemoveRanges later looks for the version-15 objects
                // it creates.
                cfg.CreateMap<SensorgramEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramEntity>();

                // Sensorgram GUI state is rebuilt by ConvertSensorgramGuiStateEntity, which turns
                // its visibility flags into dashboard elements.
                cfg.CreateMap<SensorgramGuiStateEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramGuiStateEntity>()
                    .ConvertUsing((src, dest) => ConvertSensorgramGuiStateEntity(src));

                // The version-15 target of the subtracted-curves source carries a different class
                // name, which is why this pair cannot rely on matching names.
                cfg.CreateMap<SubtractedCurvesPointSourceEntity,
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.CurvePointSource.SubtractionCurvePointSourceEntity>();

                // The source types come from the version-14 Sensorgram.CurveSubtraction namespace,
                // while the targets live under version-15 EvaluationCommon.CurveSubtraction.
                cfg.CreateMap<CurveSubtractionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction.CurveSubtractionEntity>();

                cfg.CreateMap<CycleSubtractionEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveSubtraction.CycleSubtractionEntity>();

                // The concentration entity and its calibration, normalization, chart, grouping,
                // value and point types copy by name. The concentration GUI state is the one
                // exception.
                cfg.CreateMap<ConcentrationEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationEntity>();

                cfg.CreateMap<CalibrationCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationCurveEntity>();

                // The concentration enum types are registered as pairs so that members of these
                // types need no extra rule.
                cfg.CreateMap<CalibrationCurveTypeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationCurveTypeDal>();

                cfg.CreateMap<CalibrationExpressionTypeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationExpressionTypeDal>();

                cfg.CreateMap<CalibrationTrendCurveEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationTrendCurveEntity>();

                cfg.CreateMap<CalibrationTrendEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationTrendEntity>();

                cfg.CreateMap<CalibrationTrendTypeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.CalibrationTrendTypeDal>();

                cfg.CreateMap<ChannelNormalizationEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ChannelNormalizationEntity>();

                cfg.CreateMap<ChannelNormalizationFactorEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();

                cfg.CreateMap<ConcentrationChartEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationChartEntity>();

                cfg.CreateMap<ConcentrationColumnSourceEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();

                cfg.CreateMap<ConcentrationGroupEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGroupEntity>();

                cfg.CreateMap<ConcentrationGroupingModeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGroupingModeDal>();

                // Concentration GUI state is rebuilt by ConvertConcentrationGuiStateEntity into
                // five dashboard elements.
                cfg.CreateMap<ConcentrationGuiStateEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGuiStateEntity>()
                    .ConvertUsing((src, dest) => ConvertConcentrationGuiStateEntity(src));

                cfg.CreateMap<ConcentrationValueEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationValueEntity>();

                cfg.CreateMap<ConcentrationValueTypeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationValueTypeDal>();

                cfg.CreateMap<MeasuredValueTypeDal, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.MeasuredValueTypeDal>();

                cfg.CreateMap<PointEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.PointEntity>();

                cfg.CreateMap<PointResultsEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.PointResultsEntity>();

                cfg.CreateMap<TrendPointEntity, Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.TrendPointEntity>();
            });
            // Throws from this constructor when a version-15 destination member has no source
            // member and no rule. A property added to a version-15 class therefore needs a map
            // rule here before any converter can be created.
            config.AssertConfigurationIsValid();
            // The mapper is created only after validation has passed.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Upgrades the given evaluation version root entity from version 14 to 15.
        /// </summary>
        /// <param name="sourceVersionEvaluationEntityRoot"></param>
        /// <returns></returns>
        public Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot
            Convert(Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {

            // Mapping builds a separate version-15 tree; the version-14 root is only read.
            var evaluationEntityRoot = MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);

            // The repair works on version-15 objects, so it must run after mapping. It visits only
            // the direct children of the root evaluation and can throw InvalidOperationException.
            // A null EvaluationEntity or Children throws here.
            RepairRemoveRanges(evaluationEntityRoot.EvaluationEntity.Children);

            // Returns the mapped root, in which some sensorgrams may now point at cloned
            // remove-range sets.
            return evaluationEntityRoot;
        }

        // Sensorgrams that share one remove ranges set each get their own copy of it.
        // Duplicate curve entries in a shared set are reduced to one entry per curve.
        private static void RepairRemoveRanges(IEnumerable<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.ItemEntityBase> children)
        {
            // OfType keeps only children whose runtime type is the version-15 SensorgramEntity;
            // other evaluation items are not looked at.
            var sensorgrams = children.OfType<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramEntity>();
            // Sensorgrams without a set have nothing to share and are left out.
            var sets = sensorgrams.Where(s => s.RemoveRangesCurveSetEntity != null);
            // Groups by the set object itself, using that type's equality, which for a class
            // without an Equals override means the same instance. These queries are deferred and
            // run when the loop starts.
            var group = sets.GroupBy(s => s.RemoveRangesCurveSetEntity);
            // Only sets reached by two or more sensorgrams are handled. Example: sensorgrams S1,
            // S2 and S3 point to set X, and S4 points to set Y. This gives groups X:[S1,S2,S3] and
            // Y:[S4], and only X is processed.
            foreach (var sharedSet in group.Where(g => g.Count() > 1))
            {
                // Curve entries are grouped by CurveKey, in order of first appearance, to find the
                // same curve listed more than once.
                var setGroup = sharedSet.Key.Items
                    .GroupBy(c => c.CurveKey)
                    .ToList();
                // Trimming happens only when at least one key appears twice; a set with distinct
                // keys is left unchanged. Example: items [A, B, A] with empty range lists become
                // [A, B], each key keeping its first entry.
                if (setGroup.Any(g => g.Count() > 1))
                {
                    // Merging is allowed only when no entry holds removed ranges, because keeping
                    // one entry per curve could drop ranges held by the others. Otherwise the
                    // exception ends the whole Convert call.
                    if (sharedSet.Key.Items.Any(i => i.RemovedRanges.Any()))
                    {
                        throw new InvalidOperationException("Removed ranges cannot be repaired when ranges have been removed.");
                    }
                    // replace set with smaller set
                    sharedSet.Key.Items = setGroup
                        .Select(g => g.First())
                        .ToList();
                }
                // The first sensorgram keeps the original, possibly trimmed, set, and each later
                // one gets its own clone. In the example, S2 and S3 end up with separate copies of
                // X. Trimming runs first, so the clones are trimmed as well.
                foreach (var set in sharedSet.Skip(1))
                {
                    set.RemoveRangesCurveSetEntity = Clone(sharedSet.Key);
                }
            }
        }

        /// <summary>
        /// Builds a new set with new curve entries and new range objects, so changing one
        /// sensorgram's ranges does not show in another's. Only CurveKey, RemoveRangeAroundInject
        /// and the range Endpoint1, Endpoint2 and Offset are carried over; CurveKey is assigned as
        /// is rather than rebuilt. A null Items or RemovedRanges list makes Select throw
        /// ArgumentNullException.
        /// </summary>
        private static Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity Clone(
            Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity entity)
        {
            // Each ToList runs its query at once, so the clone holds materialized lists rather
            // than lazy queries over the original set.
            return new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity()
            {
                Items = entity.Items
                    .Select(i => new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity()
                    {
                        CurveKey = i.CurveKey,
                        RemoveRangeAroundInject = i.RemoveRangeAroundInject,
                        RemovedRanges = i.RemovedRanges
                            .Select(r => new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity()
                            {
                                Endpoint1 = r.Endpoint1,
                                Endpoint2 = r.Endpoint2,
                                Offset = r.Offset
                            })
                            .ToList()
                    })
                    .ToList()
            };
        }

        /// <summary>
        /// Thin wrapper around the configured mapper. The target type is named explicitly, and the
        /// source map is chosen from the runtime type of the argument.
        /// </summary>
        private Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot
            MapEvalEntityRootSourceToTarget(Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Turns a version-14 injection key, which holds only type and index, into the version-15
        /// key that also names a sub-injection. The type passes through
        /// EnumConverter.MapByNameFast, Index is copied, and NamedSubInjection is set to A.
        /// Example: a key with Index 3 becomes a key with Index 3, the version-15 InjectionTypeDal
        /// and NamedSubInjection A. src is read without a null check.
        /// </summary>
        private static Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity Convert(InjectionTypeAndIndexEntity src)
        {
            return new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubInjectionEntity()
            {
                InjectionType = EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal>(src.InjectionType),
                Index = src.Index,
                NamedSubInjection = Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.NamedSubInjectionTypeDal.A
            };
        }

        /// <summary>
        /// Tests src against four version-14 enum types in turn. A match is converted with
        /// EnumConverter.MapByNameFast into the version-15 enum of the same type name and returned
        /// boxed as Enum. A new enum type used in filter keys needs its own branch here.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // The cast to the concrete enum type lets MapByNameFast be called with the typed
            // value.
            if (src is Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal)
            {
                var value = (Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal)src;
                return EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(value);
            }
            if (src is Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.ControlTypeDal)
            {
                var value = (Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.ControlTypeDal)src;
                return EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(value);
            }
            if (src is Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal)
            {
                var value = (Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal)src;
                return EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(value);
            }
            if (src is Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal)
            {
                var value = (Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal)src;
                return EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(value);
            }

            // Reached for null, which matches no is test, and for any unlisted enum type. Because
            // this runs inside a mapping, the exception leaves the Map call wrapped in
            // AutoMapper's own mapping exception.
            throw new ArgumentException("not supported enum", nameof(src));
        }

        /// <summary>
        /// This returns a new zero alignment on every call: alignment type ReportPointAlignment with an empty
        /// report point key. Callers never share the instance.
        /// </summary>
        private static Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity GetNormalizationZeroEntity() =>
            new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity()
        {
            AlignmentType = Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.ReportPointAlignment,
            SelectedAlignmentDetailEntity = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity(
                new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity()),
        };

        /// <summary>
        /// Rebuilds a sensorgram chart's alignments by hand. Example: UseYNormalization true with a
        /// normalize alignment of type NoAlignment yields UseYNormalization false and a normalize
        /// alignment of type ReportPointAlignment with an empty key. Any other type keeps the flag
        /// and copies the alignment. src and its SelectedYAxisAlignmentNormalize are read without
        /// null checks.
        /// </summary>
        private static Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity SetNormalizationEntity(
            Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity src)
        {
            // A new target object; none of the AlignmentsEntity map rules are applied to it.
            var dest = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity();
            // Copied first so that the NoAlignment branch can overwrite it.
            dest.UseYNormalization = src.UseYNormalization;
            if (src.SelectedYAxisAlignmentNormalize.AlignmentType
                == Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.NoAlignment)
            {
                // Switched off together with installing the placeholder, so in this branch
                // normalization is never left on with the empty-key alignment.
                dest.UseYNormalization = false;
                dest.SelectedYAxisAlignmentNormalize = GetNormalizationZeroEntity();
            }
            else
            {
                // All other alignment types, injection and report-point alike, are copied into new
                // version-15 objects.
                dest.SelectedYAxisAlignmentNormalize =
                    CopyAlignmentEntity(src.SelectedYAxisAlignmentNormalize);
            }
            // The new NormalizeZero field gets a new default zero alignment in every case,
            // including the None case. Because the chart map routes through this
            // method, the generic AlignmentsEntity map that sets this field to the default never
            // applies to sensorgram charts.
            dest.SelectedYAxisAlignmentNormalizeZero =
                GetNormalizationZeroEntity();
            // The zero alignment is copied with no NoAlignment check, and a null source alignment
            // makes CopyAlignmentEntity throw.
            dest.SelectedYAxisAlignmentZero =
                CopyAlignmentEntity(src.SelectedYAxisAlignmentZero);
            // The X-axis alignment is copied the same way as the zero alignment.
            dest.SelectedXAxisAlignment =
                CopyAlignmentEntity(src.SelectedXAxisAlignment);
            return dest;
        }

        /// <summary>
        /// Converts one alignment. AlignmentType goes through MapByNameFast, and the detail is
        /// rebuilt according to its runtime type. An injection detail becomes an
        /// InjectionDetailEntity built from its type, event, index and sub-index. A report-point
        /// detail becomes a ReportPointDetailEntity whose key copies ReportPointType and sets
        /// NamedSubInjection to A. That key rebuilds the nested injection type, index, sub-index
        /// and count, or leaves them null when the source's are null. Any other detail, null
        /// included, gives a null detail. src and a report-point detail's key are read without null
        /// checks.
        /// </summary>
        private static Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity CopyAlignmentEntity(
            Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity src) =>
            new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity()
            {
                AlignmentType = EnumConverter.MapByNameFast<
                    Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentType>(
                    src.AlignmentType),
                SelectedAlignmentDetailEntity = src.SelectedAlignmentDetailEntity is Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity injectionDetailEntity
                ? new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity(
                    EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal>(
                        injectionDetailEntity.InjectType),
                    EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionEvent>(
                        injectionDetailEntity.InjectionEvent),
                    injectionDetailEntity.InjectionIndex,
                    injectionDetailEntity.SubInjectionIndex)
                : src.SelectedAlignmentDetailEntity is Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity reportPointDetailEntity
                    ? new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity(
                        new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity()
                        {
                            InjectionTypeAndIndexAndSubIndexEntity = reportPointDetailEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity == null ? null :
                                new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity(
                                    new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity()
                                    {
                                        Index = reportPointDetailEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.Index,
                                        InjectionType = EnumConverter.MapByNameFast<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.InjectionTypeDal>(
                                            reportPointDetailEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.InjectionType),
                                    },
                                    reportPointDetailEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex,
                                    reportPointDetailEntity.ReportPointKeyEntity.InjectionTypeAndIndexAndSubIndexEntity.SubInjectionCount),
                            ReportPointType = reportPointDetailEntity.ReportPointKeyEntity.ReportPointType,
                            NamedSubInjection = Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Enums.NamedSubInjectionTypeDal.A,
                        })
                        : default,
            };

        /// <summary>
        /// Keeps the three display flags but replaces per-panel visibility flags with dashboard
        /// elements, each holding an identifier, the old visibility flag and a grid position. Here
        /// the three panels stack in one column: thumbnails at row 0, the chart at row 1 and the
        /// table at row 2.
        /// </summary>
        private Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramGuiStateEntity ConvertSensorgramGuiStateEntity(Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Sensorgram.SensorgramGuiStateEntity src)
        {
            // Only these flags are copied member by member. The method runs through ConvertUsing,
            // so the mapper fills nothing else on the target.
            var dest = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Sensorgram.SensorgramGuiStateEntity()
            {
                IsExcludedDataShown = src.IsExcludedDataShown,
                IsCurveMarkersShown = src.IsCurveMarkersShown,
                IsSettingsVisible = src.IsSettingsVisible
            };

            // Identifiers are literal strings. Each converter prefixes them with its panel family,
            // here Sensorgram.
            var thumbnails = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "SensorgramThumbnails",
                IsVisible = src.IsThumbnailsVisible,
                RowIndex = 0,
                ColumnIndex = 0
            };
            var charts = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "SensorgramChart",
                IsVisible = src.IsSensorgramsVisible,
                RowIndex = 1,
                ColumnIndex = 0
            };
            var table = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "SensorgramTable",
                IsVisible = src.IsTableVisible,
                RowIndex = 2,
                ColumnIndex = 0
            };

            // List order is thumbnails, chart, table, which matches the row order.
            dest.DashboardElements = new List<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>() { thumbnails, charts, table };
            return dest;
        }

        /// <summary>
        /// Same pattern with five panels in one column, at rows 0 to 4: thumbnails, plots,
        /// sensorgram chart, parameters table and table.
        /// </summary>
        private Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGuiStateEntity ConvertConcentrationGuiStateEntity(Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Concentration.ConcentrationGuiStateEntity src)
        {
            var dest = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Concentration.ConcentrationGuiStateEntity()
            {
                IsExcludedDataShown = src.IsExcludedDataShown,
                IsCurveMarkersShown = src.IsCurveMarkersShown,
                IsSettingsVisible = src.IsSettingsVisible
            };

            var thumbnails = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "ConcentrationThumbnails",
                IsVisible = src.IsThumbnailsVisible,
                RowIndex = 0,
                ColumnIndex = 0
            };
            var plots = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "ConcentrationPlots",
                IsVisible = src.IsPlotsVisible,
                RowIndex = 1,
                ColumnIndex = 0
            };
            var charts = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "ConcentrationSensorgramChart",
                IsVisible = src.IsSensorgramsVisible,
                RowIndex = 2,
                ColumnIndex = 0
            };
            var parameters = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "ConcentrationParametersTable",
                IsVisible = src.IsParametersVisible,
                RowIndex = 3,
                ColumnIndex = 0
            };
            var table = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "ConcentrationTable",
                IsVisible = src.IsTableVisible,
                RowIndex = 4,
                ColumnIndex = 0
            };

            // List order again matches the row order, 0 to 4.
            dest.DashboardElements = new List<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>() { thumbnails, plots, charts, parameters, table };
            return dest;
        }

        /// <summary>
        /// Same pattern, but plots and the sensorgram chart share row 1, in columns 0 and 1. The
        /// grid is three rows with two cells in the middle row.
        /// </summary>
        private Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotGuiStateEntity ConvertPlotGuiStateEntity(Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.Plot.PlotGuiStateEntity src)
        {
            var dest = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.Plot.PlotGuiStateEntity()
            {
                IsExcludedDataShown = src.IsExcludedDataShown,
                IsCurveMarkersShown = src.IsCurveMarkersShown,
                IsSettingsVisible = src.IsSettingsVisible
            };

            var thumbnails = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "PlotThumbnails",
                IsVisible = src.IsThumbnailsVisible,
                RowIndex = 0,
                ColumnIndex = 0
            };
            var plots = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "PlotPlotChart",
                IsVisible = src.IsPlotsVisible,
                RowIndex = 1,
                ColumnIndex = 0
            };
            // Same row as the plots, in the next column.
            var charts = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "PlotSensorgramChart",
                IsVisible = src.IsSensorgramsVisible,
                RowIndex = 1,
                ColumnIndex = 1
            };
            var table = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "PlotTable",
                IsVisible = src.IsTableVisible,
                RowIndex = 2,
                ColumnIndex = 0
            };

            // The list follows reading order: row 0, then row 1 left to right, then row 2.
            dest.DashboardElements = new List<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>() { thumbnails, plots, charts, table };
            return dest;
        }

        /// <summary>
        /// Six panels: thumbnails at row 0, then a middle row of three cells holding the result
        /// table, Kd chart and on/off rate chart in columns 0 to 2. Charts follow at row 2 and the
        /// table at row 3.
        /// </summary>
        private Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity ConvertKineticsGuiStateEntity(Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity src)
        {
            var dest = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity()
            {
                IsExcludedDataShown = src.IsExcludedDataShown,
                IsCurveMarkersShown = src.IsCurveMarkersShown,
                IsSettingsVisible = src.IsSettingsVisible
            };

            var thumbnails = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "KineticsAffinityThumbnails",
                IsVisible = src.IsThumbnailsVisible,
                RowIndex = 0,
                ColumnIndex = 0
            };
            var resutlTable = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "KineticsAffinityResultTable",
                IsVisible = src.IsResultTableVisible,
                RowIndex = 1,
                ColumnIndex = 0
            };
            // kineticMap carries the KineticsAffinityKdChart element, with its visibility taken
            // from IsKdMapVisible.
            var kineticMap = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "KineticsAffinityKdChart",
                IsVisible = src.IsKdMapVisible,
                RowIndex = 1,
                ColumnIndex = 1
            };
            // Last cell of row 1, in column 2.
            var onOffMap = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "KineticsAffinityOnOffRateChart",
                IsVisible = src.IsOnOffRateMapVisible,
                RowIndex = 1,
                ColumnIndex = 2
            };
            var charts = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "KineticsAffinityChart",
                IsVisible = src.IsChartsVisible,
                RowIndex = 2,
                ColumnIndex = 0
            };
            var table = new Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity()
            {
                Identifier = "KineticsAffinityTable",
                IsVisible = src.IsTableVisible,
                RowIndex = 3,
                ColumnIndex = 0
            };

            // The list puts the on/off rate element before the Kd element, so list position does
            // not follow column order in the middle row.
            dest.DashboardElements = new List<Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.Dashboard.DashboardElementGuiStateEntity>()
            { thumbnails, resutlTable, onOffMap, kineticMap, charts, table };
            return dest;
        }
    }
}
