/*
 * Converts a Version11 evaluation entity tree into its Version12 counterpart through one
 * AutoMapper configuration that the constructor builds. The constructor registers a map for each
 * Version11 type paired with the Version12 type of the same name, and uses Include chains so that
 * members typed as a base class keep their concrete derived type. It then validates the whole
 * configuration and stores the resulting mapper, which Convert runs on the root. Most types are
 * copied member by member. The exceptions are the new PDF report settings on EvaluationEntity,
 * enum-valued filter keys, CurveGroupEntity construction and the PLA limits, which are shifted by
 * a fixed offset.
 */
using System;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Expressions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurveSubtraction;
using EvalEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity;
using EvaluationCommon = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon;
using RemoveRanges = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges;
using KineticsAffinity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity;
using ResultTable = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable;
using Plot = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot;
using RankingCutOff = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.RankingCutOff;
using ReportPointAdjustment = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment;
using Sensorgram = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram;
using Concentration = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Concentration;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version11To12
{
    /// <summary>
    /// Holds one fully validated mapper per instance. Building a converter compiles and checks
    /// every map below, so creating one instance and reusing it for many roots avoids repeating
    /// that work. The Version12 destination types are always written with their full namespace
    /// because they share simple names with the Version11 types brought in by the using directives;
    /// an unqualified name would resolve to the Version11 type.
    /// </summary>
    public class EvaluationEntityConverterVersion11To12
    {
        /// <summary>
        /// Created once in the constructor and only read afterwards. Every Convert call on this
        /// instance shares this mapper.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// All mapping rules are fixed here, and validation runs before the mapper is stored. A
        /// misconfigured map therefore makes construction throw, rather than failing later during a
        /// Convert call.
        /// </summary>
        public EvaluationEntityConverterVersion11To12()
        {
            // Only CreateMap pairs registered inside this lambda can be mapped. A Version11 type
            // that reaches the mapper without a pair here makes validation or mapping fail, so any
            // new entity type in the tree needs its own line.
            var config = new MapperConfiguration(cfg =>
                {
                    // Makes a null collection in the Version11 entity stay null in the Version12
                    // entity. AutoMapper's default would replace it with an empty collection, so
                    // code that reads converted entities may still receive null lists.
                    cfg.AllowNullCollections = true;
                    // A null nested object on the source side stays null on the destination
                    // instead of being replaced by a newly created empty instance. This keeps
                    // optional sub-entities absent after conversion.
                    cfg.AllowNullDestinationValues = true;
                    // Lets the same source/destination pair be configured more than once and have
                    // the registrations combined. Some pairs appear twice in this list:
                    // RangeEntity and ChartRangesEntity, reached once through the RemoveRanges
                    // alias and once through the full EvaluationCommon path, and
                    // ReportPointAdjustmentEntity, once unqualified and once through its alias.
                    cfg.Advanced.AllowAdditiveTypeMapCreation = true;
                    // Entry map for Convert. The root's members are copied by matching name, and
                    // any nested member whose type is one of the pairs below is mapped recursively
                    // through that pair's map.
                    cfg.CreateMap<EvaluationEntityRoot, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntityRoot>();
                    // Members typed as ItemEntityBase can hold evaluation, kinetics, plot,
                    // sensorgram or concentration items. With these Include calls, a Version11
                    // PlotEntity stored in such a member becomes a Version12 PlotEntity rather
                    // than a bare ItemEntityBase, and each derived map also inherits any
                    // configuration given on this base map.
                    cfg.CreateMap<EvaluationCommon.ItemEntityBase, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ItemEntityBase>()
                             .Include<EvaluationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntity>()
                             .Include<KineticsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.KineticsEntity>()
                             .Include<PlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.PlotEntity>()
                             .Include<SensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.SensorgramEntity>()
                             .Include<ConcentrationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationEntity>();
                    // Reached both directly and through the ItemEntityBase Include. IsHomeActive
                    // is exempt from source-side validation. Both report-tool PDF members are set
                    // to constants, whatever the source holds: every converted evaluation gets
                    // false for applying the PDF settings as a method, and an empty settings
                    // string. These explicit mappings also mean validation counts the two members
                    // as mapped.
                    cfg.CreateMap<EvalEntity.EvaluationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntity>()
                       .ForSourceMember(src => src.IsHomeActive, opts => opts.DoNotValidate())
                       .ForMember(dest => dest.ApplyReportToolPortableDocumentFormatSettingsAsMethod, opts => opts.MapFrom(src => false))
                       .ForMember(dest => dest.ReportToolPortableDocumentFormatSettings, opts => opts.MapFrom(src => string.Empty));

                    // The blank-subtraction types map one to one by member name, with no custom
                    // rules.
                    cfg.CreateMap<EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
                    cfg.CreateMap<EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();
                    // Chart caption, settings and colour choices are copied by name. Nested types
                    // inside them must also have pairs in this list, or validation fails.
                    cfg.CreateMap<EvaluationCommon.ChartSettings.ChartCaptionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
                    cfg.CreateMap<EvaluationCommon.ChartSettings.ChartSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
                    cfg.CreateMap<EvaluationCommon.ChartSettings.ColorByChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();
                    // The curve filter tree nests entity, section and section item. Each level
                    // needs its own pair so that AutoMapper can recurse into the lists of sections
                    // and items.
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
                    // Section item keys are stored through their base type, and the concrete key
                    // kinds are concentration, float, integer, string and enum. The Include list
                    // picks the matching Version12 key type at run time, so the enum key still
                    // passes through its custom Value rule when it sits in a base-typed member.
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                       .Include<EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                       .Include<EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                       .Include<EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                       .Include<EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                       .Include<EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();
                    // Derived key maps used by the Include calls above. These supply the member
                    // mappings for each concrete key type.
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
                    // The destination type name is split across two lines but names the same
                    // Version12 namespace as its neighbours.
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity, Solrato.Platform20.DAL.Entity
                        .Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
                    // Value is an Enum-typed member, so the concrete enum type is known only at
                    // run time and cannot be matched by type. ConvertToTargetEnum checks the
                    // runtime type and returns the Version12 enum of the same kind. A value of any
                    // other enum type throws during mapping.
                    cfg.CreateMap<EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                       .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

                    // The Version12 group is created through its two-argument constructor from the
                    // source's GroupKey and LongGroupKey. AutoMapper then keeps mapping the
                    // remaining members onto that instance, so settable properties with matching
                    // names are still copied after construction.
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.CurveGroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
                    // This forms a two-level Include chain: GroupingChoiceEntity includes
                    // InjectionGroupingChoiceEntity, which in turn includes
                    // UserDefinedVariableGroupingChoiceEntity. A choice held in a
                    // GroupingChoiceEntity member resolves down to the most derived registered
                    // type.
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.GroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                       .Include<EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
                    // GroupingEntity holds the grouping choices. Its members typed as choices rely
                    // on the chain above to keep their concrete types.
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.GroupingEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity>();
                    // This middle link of the grouping chain is itself a concrete map and also
                    // forwards user-defined-variable choices to their own map.
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                       .Include<EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                    // Thumbnail axis, log-axis and overall thumbnail settings are copied by name
                    // without special rules.
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                    // Injection identifiers, by type and index with or without a sub-index, and
                    // the variable and response injection pairs, map field for field.
                    cfg.CreateMap<EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
                    cfg.CreateMap<EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();
                    // Export entries are stored through EvaluationExportBaseEntity and can be
                    // item, properties, report-point table or solvent-correction exports.
                    // EvaluationExportEvaluationItemBaseEntity branches again below, so an export
                    // can be resolved through three levels of Include.
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                        .Include<EvaluationExportEvaluationItemBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include<EvaluationExportPropertiesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                        .Include<EvaluationExportReportPointTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                        .Include<EvaluationExportSolventCorrectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                    // The export container is copied by name. Its entries are stored by base type
                    // and go through the Include chain above.
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
                    // Second level of the export chain: item exports split into kinetics/affinity,
                    // plot and sensorgram exports, each with its own concrete map following.
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include<EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                        .Include<EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                        .Include<EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                    // Group selection inside export settings maps directly, with no derived types.
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
                    cfg.CreateMap<EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                    // Template messages, marker assignments, marker definitions and report point
                    // definitions are plain name-for-name copies. The plural "s" entities wrap the
                    // singular ones, so both pairs are needed for the inner lists to map.
                    cfg.CreateMap<EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();
                    cfg.CreateMap<EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
                    cfg.CreateMap<EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();
                    cfg.CreateMap<EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
                    cfg.CreateMap<EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();
                    cfg.CreateMap<EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();
                    // Sensorgram chart and its settings are copied by name. Their alignments and
                    // report point display choices use the pairs that follow.
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.SensorgramChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();
                    // Alignment details are either injection or report point details. Without
                    // these Include calls, a detail held in an AlignmentDetailEntity member would
                    // be mapped to the base type and lose its subtype-specific data.
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                        .Include<InjectionDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                        .Include<ReportPointDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
                    // Alignment, the alignments container and the report point key are plain
                    // copies. The detail members inside them depend on the Include rule above.
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();
                    // Report point display choices and their container map by name.
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                    cfg.CreateMap<EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
                    // Solvent correction curves and the correction entity are copied without
                    // custom rules.
                    cfg.CreateMap<EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
                    cfg.CreateMap<EvaluationCommon.SolventCorrection.SolventCorrectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();
                    // Table column lists and sort orders are copied by name.
                    cfg.CreateMap<EvaluationCommon.Table.ColumnsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.ColumnsEntity>();
                    cfg.CreateMap<EvaluationCommon.Table.SortOrderEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.SortOrderEntity>();

                    // CurveSourceEntity is the widest polymorphic base here. Its concrete sources
                    // live in the Table, Plot, Concentration and Sensorgram namespaces, including
                    // curve-analysis result and setting columns. A column stored as
                    // CurveSourceEntity that holds, for example, a FormulaPointSourceEntity comes
                    // out as the Version12 FormulaPointSourceEntity. A new source subtype needs
                    // both an Include here and its own CreateMap.
                    cfg.CreateMap<EvaluationCommon.Table.CurveSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.CurveSourceEntity>()
                        .Include<GeneralVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                        .Include<InjectVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>()
                        .Include<ReportPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>()
                        .Include<UserDefinedVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                        .Include<BoundaryValuesSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                        .Include<CurrentXValueSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                        .Include<FormulaPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>()
                        .Include<ConcentrationColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationColumnSourceEntity>()
                        .Include<PlaResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>()
                        .Include<Ec50ResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>()
                        .Include<PlaSettingsColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>()
                         .Include<Ec50SettingColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity>()
                        .Include<NormalizedCurveAnalysisSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>()
                        .Include<SubtractedCurvesPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                    // Concrete table sources from the Include list. The sources defined in other
                    // namespaces get their maps further down, next to their own areas.
                    cfg.CreateMap<EvaluationCommon.Table.GeneralVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity>();
                    cfg.CreateMap<EvaluationCommon.Table.InjectVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity>();
                    cfg.CreateMap<EvaluationCommon.Table.ReportPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity>();
                    cfg.CreateMap<EvaluationCommon.Table.UserDefinedVariableSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

                    // Variable edit entities cover column descriptions, edited units and steps,
                    // injection edits, chip spot properties and user-defined variable columns. All
                    // are copied member by member.
                    cfg.CreateMap<EvaluationCommon.VariableEdit.ColumnDescriptionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.EditedStepEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.InjectionDataEditEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.InjectionEditEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.StepEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.StepEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.VariableEditEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity>();
                    cfg.CreateMap<EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();
                    // These RemoveRanges types are reached through the namespace alias.
                    // RangeEntity and ChartRangesEntity are registered again further down through
                    // the full EvaluationCommon path, which names the same source types.
                    cfg.CreateMap<RemoveRanges.RemoveRangesCurveSetEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();
                    cfg.CreateMap<RemoveRanges.ChartRangesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
                    cfg.CreateMap<RemoveRanges.RangeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
                    cfg.CreateMap<RemoveRanges.RemoveRangesCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();
                    // Expressions are stored through ExpressionBaseEntity. Four-parameter and
                    // second-degree polynomial expressions are included both here and under
                    // ExpressionEntity, so they resolve correctly whether the member is typed as
                    // the base or as ExpressionEntity.
                    cfg.CreateMap<EvaluationCommon.Expressions.ExpressionBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ExpressionBaseEntity>()
                        .Include<ExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                        .Include<LinearRegressionExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>()
                        .Include<FourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                        .Include<SecondDegreePolynomialEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
                    // Expression bounds carry no subtypes and map by name.
                    cfg.CreateMap<ExpressionBoundsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ExpressionBoundsEntity>();
                    // ExpressionEntity is itself a destination type and a base for two of the
                    // expression kinds. Linear regression expressions are included only from
                    // ExpressionBaseEntity.
                    cfg.CreateMap<ExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ExpressionEntity>()
                        .Include<FourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>()
                        .Include<SecondDegreePolynomialEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();
                    // Expression messages and parameters are copied unchanged.
                    cfg.CreateMap<ExpressionMessageDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ExpressionMessageDal>();
                    cfg.CreateMap<ExpressionParameterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ExpressionParameterEntity>();
                    cfg.CreateMap<FourParameterExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.FourParameterExpressionEntity>();
                    cfg.CreateMap<LinearRegressionExpressionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.LinearRegressionExpressionEntity>();
                    // ParameterFitTypeDal and the Concentration "Dal" types registered later are
                    // enum pairs, declared like the class maps so that members of these enum types
                    // map between the two versions.
                    cfg.CreateMap<ParameterFitTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.ParameterFitTypeDal>();
                    cfg.CreateMap<SecondDegreePolynomialEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Expressions.SecondDegreePolynomialEntity>();

                    // The kinetics/affinity blank-subtraction settings and fit models (fit,
                    // results, settings, missing parameters) map by member name.
                    cfg.CreateMap<KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();
                    cfg.CreateMap<KineticsAffinity.FitModels.FitEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels.FitEntity>();
                    cfg.CreateMap<KineticsAffinity.FitModels.FitResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity>();
                    cfg.CreateMap<KineticsAffinity.FitModels.FitSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity>();
                    cfg.CreateMap<KineticsAffinity.FitModels.MissingParametersEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity>();
                    // Parameter items, fit options and the report and template parameter
                    // collections are copied name for name. Collections need their item pair as
                    // well, or the inner lists cannot be mapped.
                    cfg.CreateMap<KineticsAffinity.Parameters.FittedParameterItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.ParameterFitOptionsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.ReportParameterCollectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.ReportParameterItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.TemplateParameterCollectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.TemplateParameterItemEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.ParameterEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.ParameterEntity>();
                    cfg.CreateMap<KineticsAffinity.Parameters.ParameterIdentifierEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity>();

                    // The result table is copied by name. Its columns go through the
                    // ResultColumnEntity Include chain below.
                    cfg.CreateMap<ResultTable.ResultTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity>();
                    // Result columns are stored by base type and can be general, inject,
                    // parameter-definition, quality or user-defined-variable columns. The Include
                    // list keeps each one's concrete Version12 type.
                    cfg.CreateMap<KineticsAffinity.ResultTable.ResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity>()
                        .Include<KineticsAffinity.ResultTable.GeneralResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                        .Include<KineticsAffinity.ResultTable.InjectResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                        .Include<KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                        .Include<KineticsAffinity.ResultTable.QualityResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                        .Include<KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                    // Concrete result-column maps that supply the per-type member mappings for the
                    // Include list above.
                    cfg.CreateMap<KineticsAffinity.ResultTable.GeneralResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
                    cfg.CreateMap<KineticsAffinity.ResultTable.InjectResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
                    cfg.CreateMap<KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
                    cfg.CreateMap<KineticsAffinity.ResultTable.QualityResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                    cfg.CreateMap<KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                    // The result table template and sort entries are copied without custom rules.
                    cfg.CreateMap<KineticsAffinity.ResultTable.ResultTableTemplate, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate>();
                    cfg.CreateMap<KineticsAffinity.ResultTable.SortEntryEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity>();

                    // Affinity range, constant Rmax, kinetics curve and GUI state settings are
                    // copied by name.
                    cfg.CreateMap<KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.AffinityRangeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.ConstantRmaxEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.KinCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.KinCurveEntity>();
                    // KineticsEntity is also reached through the ItemEntityBase Include, so its
                    // item-level members are configured through that inheritance as well as
                    // through this direct pair.
                    cfg.CreateMap<KineticsAffinity.Settings.KineticsEntity , Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.KineticsEntity>();
                    // This DataLabelsEntity is the kinetics one. The Plot version is registered
                    // separately through the Plot alias, because the two share a simple name.
                    cfg.CreateMap<KineticsAffinity.Settings.DataLabelsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.KineticsGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.KineticsThumbnailSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.OnOffRateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity>();
                    // Same source types as the RemoveRanges alias pairs earlier, written here with
                    // the full EvaluationCommon path.
                    cfg.CreateMap<EvaluationCommon.RemoveRanges.RangeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity>();
                    cfg.CreateMap<EvaluationCommon.RemoveRanges.ChartRangesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
                    // Sample curve collections and series are copied by name.
                    cfg.CreateMap<KineticsAffinity.Settings.SampleCurveCollectionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
                    cfg.CreateMap<KineticsAffinity.Settings.SeriesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.KineticsAffinity.Settings.SeriesEntity>();
                    // Plot axis, boundary, inject-metadata-variable and axis-setting types map by
                    // name. AxisSettingsEntity is qualified with the Plot alias to pick the plot
                    // variant.
                    cfg.CreateMap<Plot.AxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.AxisSettingsEntity>();
                    cfg.CreateMap<AxisSettingEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.AxisSettingEntity>();
                    cfg.CreateMap<BoundariesEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.BoundariesEntity>();
                    cfg.CreateMap<BoundaryEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.BoundaryEntity>();
                    cfg.CreateMap<InjectMetadataVariableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.InjectMetadataVariableEntity>();
                    // PlotEntity is also a derived target of the ItemEntityBase Include.
                    cfg.CreateMap<Plot.PlotEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.PlotEntity>();
                    // Curve-analysis curves are either EC50 or PLA curves. Both concrete maps
                    // follow, and they keep the curve type when it is stored through the base.
                    cfg.CreateMap<Plot.CurveAnalysis.CurveAnalysisCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.CurveAnalysisCurveEntity>()
                        .Include<Ec50CurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>()
                        .Include<PlaCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
                    // Curve-analysis models split the same way into PLA and EC50 models, resolved
                    // through Include.
                    cfg.CreateMap<Plot.CurveAnalysis.CurveAnalysisModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.CurveAnalysisModelEntity>()
                        .Include<PlaModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>()
                        .Include<Ec50ModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
                    // Curve-analysis settings, EC50 groups and models, and the EC50 and PLA result
                    // and setting columns are copied by name. Some of these are also Include
                    // targets of CurveSourceEntity.
                    cfg.CreateMap<Plot.CurveAnalysis.CurveAnalysisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.CurveAnalysisSettingsEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.Ec50CurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50CurveEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.Ec50GroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50GroupEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.Ec50ModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50ModelEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.Ec50ResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50ResultColumnEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.Ec50ResultModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50ResultModelEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.Ec50SettingColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.Ec50SettingColumnEntity> ();
                    cfg.CreateMap<Plot.CurveAnalysis.PlaCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaCurveEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.PlaModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaModelEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.PlaResultColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaResultColumnEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.PlaResultModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaResultModelEntity>();
                    cfg.CreateMap<Plot.CurveAnalysis.PlaSettingsColumnEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaSettingsColumnEntity>();
                    // Only the PLA settings model changes values during conversion. LowerLimit and
                    // UpperLimit each pass through ConvertToCodedLimit, so both are moved by the
                    // same offset and the gap between them stays the same. Lower 10 and upper 90
                    // become 1000010 and 1000090, still 80 apart. All other members are copied.
                    cfg.CreateMap<Plot.CurveAnalysis.PlaSettingsModelEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurveAnalysis.PlaSettingsModelEntity>()
                        .ForMember(dest => dest.LowerLimit, opts => opts.MapFrom(src => ConvertToCodedLimit(src.LowerLimit)))
                        .ForMember(dest => dest.UpperLimit, opts => opts.MapFrom(src => ConvertToCodedLimit(src.UpperLimit)));
                    // This normalized curve-analysis point source is an Include target of
                    // CurveSourceEntity.
                    cfg.CreateMap<NormalizedCurveAnalysisSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.NormalizedCurveAnalysisSourceEntity>();
                    // Right-axis settings, the plot GUI state, variables and the plot's own
                    // DataLabelsEntity are copied by name.
                    cfg.CreateMap<RightAxisSettingsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.RightAxisSettingsEntity>();
                    cfg.CreateMap<PlotGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.PlotGuiStateEntity>();
                    cfg.CreateMap<VariableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.VariableEntity>();
                    cfg.CreateMap<Plot.DataLabelsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.DataLabelsEntity>();
                    // Boundary-value, current-x and formula point sources are further Include
                    // targets of CurveSourceEntity.
                    cfg.CreateMap<BoundaryValuesSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
                    cfg.CreateMap<CurrentXValueSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity>();
                    cfg.CreateMap<FormulaPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity>();
                    // Ranking cut-off settings map directly.
                    cfg.CreateMap<RankingCutOff.RankingEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.RankingCutOff.RankingEntity>();
                    // Report point adjustment types cover adjusted models, control adjustments and
                    // blank subtraction tables with their rows and list items. All are copied
                    // member by member.
                    cfg.CreateMap<AdjustedModelBaseEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
                    cfg.CreateMap<AdjustmentForControlEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
                    cfg.CreateMap<AdjustmentForControlTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
                    cfg.CreateMap<AdjustmentForControlTableRowEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
                    cfg.CreateMap<BlankSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
                    cfg.CreateMap<BlankSubtractionTableEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
                    cfg.CreateMap<BlankSubtractionTableRowEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
                    cfg.CreateMap<ListItemControlTypeEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
                    // This pair and the next name the same source type, once unqualified and once
                    // through the ReportPointAdjustment alias.
                    cfg.CreateMap<ReportPointAdjustmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
                    cfg.CreateMap<ReportPointAdjustment.ReportPointAdjustmentEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
                    // Sensorgram chart tabs, the sensorgram item and its GUI state are copied by
                    // name. SensorgramEntity is also an ItemEntityBase Include target.
                    cfg.CreateMap<Sensorgram.ChartTabEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.ChartTabEntity>();
                    cfg.CreateMap<Sensorgram.SensorgramEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.SensorgramEntity>();
                    cfg.CreateMap<Sensorgram.SensorgramGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.SensorgramGuiStateEntity>();
                    // The subtracted-curves point source is the Sensorgram-area Include target of
                    // CurveSourceEntity. Curve and cycle subtraction settings map directly.
                    cfg.CreateMap<SubtractedCurvesPointSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                    cfg.CreateMap<CurveSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();
                    cfg.CreateMap<CycleSubtractionEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();
                    // ConcentrationEntity is the last ItemEntityBase Include target. The
                    // calibration curve and trend types that follow fill in its nested members.
                    cfg.CreateMap<Concentration.ConcentrationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationEntity>();
                    cfg.CreateMap<CalibrationCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.CalibrationCurveEntity>();
                    // Calibration curve, calibration expression and trend types are enum pairs,
                    // declared the same way as the class maps.
                    cfg.CreateMap<CalibrationCurveTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.CalibrationCurveTypeDal>();
                    cfg.CreateMap<CalibrationExpressionTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.CalibrationExpressionTypeDal>();
                    cfg.CreateMap<CalibrationTrendCurveEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.CalibrationTrendCurveEntity>();
                    cfg.CreateMap<CalibrationTrendEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.CalibrationTrendEntity>();
                    cfg.CreateMap<CalibrationTrendTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.CalibrationTrendTypeDal>();
                    // Channel normalization, concentration chart, column source, groups, GUI state
                    // and values are copied by name. ConcentrationColumnSourceEntity is also an
                    // Include target of CurveSourceEntity.
                    cfg.CreateMap<ChannelNormalizationEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ChannelNormalizationEntity>();
                    cfg.CreateMap<ChannelNormalizationFactorEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ChannelNormalizationFactorEntity>();
                    cfg.CreateMap<ConcentrationChartEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationChartEntity>();
                    cfg.CreateMap<ConcentrationColumnSourceEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationColumnSourceEntity>();
                    cfg.CreateMap<ConcentrationGroupEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationGroupEntity>();
                    // Grouping-mode, value-type and measured-value-type enums are declared
                    // alongside the concentration classes that use them.
                    cfg.CreateMap<ConcentrationGroupingModeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationGroupingModeDal>();
                    cfg.CreateMap<ConcentrationGuiStateEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationGuiStateEntity>();
                    cfg.CreateMap<ConcentrationValueEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationValueEntity>();
                    cfg.CreateMap<ConcentrationValueTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.ConcentrationValueTypeDal>();
                    cfg.CreateMap<MeasuredValueTypeDal, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.MeasuredValueTypeDal>();
                    // Points, point results and trend points complete the concentration tree. They
                    // are the innermost items and are reached through lists in the entities above.
                    cfg.CreateMap<PointEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.PointEntity>();
                    cfg.CreateMap<PointResultsEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.PointResultsEntity>();
                    cfg.CreateMap<TrendPointEntity, Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.Concentration.TrendPointEntity>();
                });

            // Checks every map once, before any data is converted. A destination member with no
            // matching source member and no explicit rule, or a nested type with no registered
            // pair, throws here and stops the constructor. This is why the new EvaluationEntity
            // members above need explicit values.
            config.AssertConfigurationIsValid();

            // The mapper is built from the validated configuration and kept for all later Convert
            // calls on this instance.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Public entry point: takes a Version11 root and returns a new Version12 root tree
        /// produced by the shared mapper. The source root is read, not changed.
        /// </summary>
        public Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntityRoot Convert(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Performs the single AutoMapper call. The whole tree, including nested items, collections
        /// and polymorphic members, is converted by that one call through the maps registered in
        /// the constructor.
        /// </summary>
        private Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // The destination type is named explicitly, and the source's runtime type selects the
            // starting map, which here is the EvaluationEntityRoot pair.
            return _mapper.Map<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Used only by the Value rule of the enum filter key. It checks the runtime type of the
        /// boxed enum against four supported kinds in turn. Each match goes to
        /// EnumConverter.MapByNameFast with the corresponding Version12 enum as the type argument.
        /// Null matches no check and ends in the exception below, as does any enum outside the
        /// four.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // Each check both tests the type and binds the typed value, so the call receives the
            // Version11 enum as its own type rather than as System.Enum.
            if (src is FlowCellTypeDal flowCellTypeDal)
                return EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal>(flowCellTypeDal);

            if (src is ControlTypeDal controlTypeDal)
                return EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.ControlTypeDal>(controlTypeDal);

            if (src is SensorgramTypeDal sensorgramTypeDal)
                return EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal>(sensorgramTypeDal);

            if (src is StepPurposeTypeDal stepPurposeTypeDal)
                return EnumConverter.MapByNameFast<Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal>(stepPurposeTypeDal);

            // Reached for any enum type not listed above and for null, so adding a new enum type
            // to filter keys requires a new branch here.
            throw new ArgumentException("not supported enum", nameof(src));
        }

        /// <summary>
        /// Used for both PLA settings limits. It adds a fixed offset of one million to the value
        /// and returns the sum; nothing is clamped or range-checked.
        /// </summary>
        private static double ConvertToCodedLimit(double limit)
        {
            // For example, 0.5 becomes 1000000.5 and -20 becomes 999980. NaN and infinities pass
            // through unchanged. Because the sum is a double near one million, digits below
            // roughly 1e-10 are lost, so a limit of 1e-12 comes out as exactly 1000000.
            return limit + 1e6;
        }
    }
}
