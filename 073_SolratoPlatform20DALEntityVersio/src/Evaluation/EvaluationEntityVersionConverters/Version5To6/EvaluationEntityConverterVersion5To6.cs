/*
 * Converts a version-5 evaluation entity tree into the matching version-6 tree by building one
 * AutoMapper configuration that pairs each V5 entity type with its V6 counterpart. The constructor
 * registers the pairs, validates them and creates the mapper kept in _mapper. Convert then hands
 * the V5 root to that mapper, which walks the object graph and applies the registered pairs to
 * every nested object, list element and derived type. Most pairs copy members by name. A few rules
 * fill members that are not taken from the source or reshape them: enum-valued filter keys go
 * through ConvertToTargetEnum, fit results receive fresh empty missing-parameter lists, range
 * offsets become NaN, and curve groups are built through their constructor. Validation runs in the
 * constructor, so a V6 member left without a source fails when the converter is created, not
 * partway through a conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version5To6
{
    using DalEntityOldVersionV5 = Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity;
    using DalEntityOldVersionV6 = Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity;
    using OldVersionEvalEntity5 = Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity;
    using OldVersionEvalEntity6 = Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity;
      
    /// <summary>
    /// The only state is the mapper, built once per instance, so one instance can convert many
    /// roots; each new instance repeats the whole configuration and validation. The aliases
    /// DalEntityOldVersionV5 and OldVersionEvalEntity5 name the same namespace, as do the two V6
    /// aliases, so the pairs below mix them freely and still refer to the same types.
    /// </summary>
    public class EvaluationEntityConverterVersion5To6
    {
        /// <summary>
        /// Assigned once at the end of the constructor and only read afterwards; every conversion
        /// depends on the type pairs registered in the configuration it was created from.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// A faulty rule surfaces as an exception from this constructor: the lambda registers the
        /// rules, validation checks them, and only then is the mapper created.
        /// </summary>
        public EvaluationEntityConverterVersion5To6()
        {
            // The lambda runs while the configuration is built. Registration order inside it
            // doesn't matter: a base pair can name derived pairs that are registered further down,
            // as the ItemEntityBase pair does.
            var configuration = new MapperConfiguration(cfg =>
                {
                    // With this set, a null list or other collection on a V5 entity stays null on
                    // the V6 entity instead of becoming an empty collection, so code reading the
                    // converted tree must still allow null collections.
                    cfg.AllowNullCollections = true;
                    // Lets a null V5 member, including a null nested entity, map to null on the V6
                    // side instead of to a newly built default object.
                    cfg.AllowNullDestinationValues = true;
                    
                    // Entry pair used by MapEvalEntityRootSourceToTarget. The root's members are
                    // copied by name, and each nested member type is then resolved against the
                    // pairs that follow.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationEntityRoot, DalEntityOldVersionV6.EvaluationEntityRoot>();

                    // Base pair with Include entries. Example: when a member declared as
                    // ItemEntityBase holds a V5 PlotEntity at runtime, the mapper picks the
                    // PlotEntity pair and produces a V6 PlotEntity instead of a bare V6 base
                    // object. Each included pair has its own CreateMap further down, at the
                    // EvaluationEntity, KineticsEntity, PlotEntity and SensorgramEntity lines.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.ItemEntityBase, DalEntityOldVersionV6.EvaluationCommon.ItemEntityBase>()
                        .Include<OldVersionEvalEntity5.EvaluationEntity, OldVersionEvalEntity6.EvaluationEntity>()
                        .Include<OldVersionEvalEntity5.KineticsAffinity.Settings.KineticsEntity, OldVersionEvalEntity6.KineticsAffinity.Settings.KineticsEntity>()
                        .Include<OldVersionEvalEntity5.Plot.PlotEntity, OldVersionEvalEntity6.Plot.PlotEntity>()
                        .Include<OldVersionEvalEntity5.Sensorgram.SensorgramEntity, OldVersionEvalEntity6.Sensorgram.SensorgramEntity>();
                    // Derived pair for the ItemEntityBase Include above. Include passes the base
                    // pair's member configuration down to it, so only differences would need
                    // adding here.
                    cfg.CreateMap<OldVersionEvalEntity5.EvaluationEntity, OldVersionEvalEntity6.EvaluationEntity>();
                    // From here on most pairs are plain name-for-name copies with no options. A V6
                    // member with no same-named V5 member makes the validation at the end of the
                    // constructor throw, so such a member needs a ForMember rule like the ones for
                    // MissingParameters and Offset.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity, DalEntityOldVersionV6.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity, DalEntityOldVersionV6.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.ChartSettings.ChartCaptionEntity, DalEntityOldVersionV6.EvaluationCommon.ChartSettings.ChartCaptionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.ChartSettings.ChartSettingsEntity, DalEntityOldVersionV6.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.ChartSettings.ColorByChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
                    
                    // Polymorphic pair for curve filter section item keys. The five Include
                    // entries route each concrete V5 key type to its V6 type, so a list of mixed
                    // keys keeps every element's concrete type after conversion.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();
                    // The four key types registered here copy by name. The enum key type is the
                    // only one of the five with a custom rule.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
                    
                    // The key's Value is passed to ConvertToTargetEnum as Enum, so the V6 enum
                    // type is chosen there from the value's runtime type. A value whose enum type
                    // is not one of the four handled there makes the conversion throw
                    // ArgumentException.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity, DalEntityOldVersionV6.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                        .ForMember(dest => dest.Value,
                            opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));
                    // ConstructUsing makes the mapper create each V6 CurveGroupEntity through its
                    // two-argument constructor, fed with the source GroupKey and LongGroupKey. The
                    // remaining members are then mapped onto that instance as usual.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.CurveGroupEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
                    
                    // Start of a three-level chain: GroupingChoiceEntity includes
                    // InjectionGroupingChoiceEntity, whose own pair below includes
                    // UserDefinedVariableGroupingChoiceEntity. A user-defined choice held in a
                    // member declared as the base type therefore still reaches its own V6 type.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.GroupingChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
                    // GroupingEntity is outside the choice chain and is a plain name-for-name
                    // pair.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.GroupingEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.GroupingEntity>();

                    // Middle link of the grouping-choice chain. It is both an Include target of
                    // the base pair above and the base for the user-defined choice pair.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                    // The thumbnail pairs carry no custom rules; ThumbnailLogAxisSettingsEntity is
                    // registered separately and is not routed through ThumbnailAxisSettingsEntity
                    // by any Include.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                    // Injection key pairs copy by name; none of the three is part of an Include
                    // list.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity, DalEntityOldVersionV6.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity, DalEntityOldVersionV6.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity, DalEntityOldVersionV6.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();
                    
                    // Export entities form a two-level hierarchy. This base pair routes four
                    // derived export types, and one of them,
                    // EvaluationExportEvaluationItemBaseEntity, routes three more in its own pair
                    // below.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                    // EvaluationExportEntity is not among the Include entries above, so it is
                    // mapped only through its own pair.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
                    
                    // Second level of the export hierarchy, covering the kinetics-affinity, plot
                    // and sensorgram export types; their own pairs follow directly.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                    // Plain derived export pairs for the two Include lists above. Because Include
                    // passes base configuration down, a member rule added to a base export pair
                    // would apply to these too.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                    // Template message, marker, report point and sensorgram chart pairs copy by
                    // name with no custom rules.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity, DalEntityOldVersionV6.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity, DalEntityOldVersionV6.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity, DalEntityOldVersionV6.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity, DalEntityOldVersionV6.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity, DalEntityOldVersionV6.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity, DalEntityOldVersionV6.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.SensorgramChartEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

                    // Adjustment details are polymorphic: injection and report-point details keep
                    // their concrete types when held through a member declared as
                    // AdjustmentDetailEntity.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity>();
                    // AdjustmentEntity and AdjustmentsEntity are not in the detail Include list
                    // and are mapped only through their own pairs.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentsEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity>();

                    // Report point display choices copy by name; the choice and collection pairs
                    // are independent, not linked by Include.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity, DalEntityOldVersionV6.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity, DalEntityOldVersionV6.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.SolventCorrection.SolventCorrectionEntity, DalEntityOldVersionV6.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

                    // ColumnsEntity and SortOrderEntity are plain copies, while CurveSourceEntity
                    // below is the widest hierarchy in the configuration.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.ColumnsEntity, DalEntityOldVersionV6.EvaluationCommon.Table.ColumnsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.SortOrderEntity, DalEntityOldVersionV6.EvaluationCommon.Table.SortOrderEntity>();
                    // Eight derived curve-source types hang off this base, drawn from the Table,
                    // Plot and Sensorgram namespaces. Each Include has its own pair elsewhere in
                    // this lambda: the Table ones right below, the Plot ones with the other Plot
                    // pairs, and the subtracted-curves one with the Sensorgram pairs.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.CurveSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.CurveSourceEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.Table.GeneralVariableSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.Table.InjectVariableSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.InjectVariableSourceEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.Table.ReportPointSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.ReportPointSourceEntity>()
                        .Include<DalEntityOldVersionV5.EvaluationCommon.Table.UserDefinedVariableSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                        .Include<DalEntityOldVersionV5.Plot.CurvePointSource.BoundaryValuesSourceEntity, DalEntityOldVersionV6.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                        .Include<DalEntityOldVersionV5.Plot.CurvePointSource.CurrentXValueSourceEntity, DalEntityOldVersionV6.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                        .Include<DalEntityOldVersionV5.Plot.CurvePointSource.FormulaPointSourceEntity, DalEntityOldVersionV6.Plot.CurvePointSource.FormulaPointSourceEntity>()
                        .Include<DalEntityOldVersionV5.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity, DalEntityOldVersionV6.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                    // Derived curve-source pairs for the Include list above. They copy by name and
                    // inherit the base pair's configuration.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.GeneralVariableSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.GeneralVariableSourceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.InjectVariableSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.InjectVariableSourceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.ReportPointSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.ReportPointSourceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.Table.UserDefinedVariableSourceEntity, DalEntityOldVersionV6.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

                    // Variable edit pairs copy by name; none of them has a member rule or takes
                    // part in an Include list.
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.ColumnDescriptionEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.EditedStepEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.EditedStepEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.InjectionDataEditEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.InjectionEditEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.InjectionEditEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.StepEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.StepEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.VariableEditEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.VariableEditEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity, DalEntityOldVersionV6.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

                    // Kinetics-affinity blank subtraction settings copy by name, separately from
                    // the common BlankSubtraction pairs registered near the top.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity, DalEntityOldVersionV6.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.FitModels.FitEntity, DalEntityOldVersionV6.KineticsAffinity.FitModels.FitEntity>();
                    // MissingParameters is filled from CreateDefaultMissingParametersEntity and
                    // nothing on the source is read for it. Every converted FitResultsEntity
                    // therefore carries an entity with two empty lists. Each fit result gets its
                    // own fresh instance, so later edits to one result's lists don't show up in
                    // another's.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.FitModels.FitResultsEntity, DalEntityOldVersionV6.KineticsAffinity.FitModels.FitResultsEntity>()
                        .ForMember(dest => dest.MissingParameters, opts => opts.MapFrom(src => CreateDefaultMissingParametersEntity()));
                    // FitSettingsEntity and the FitEntity pair above have no custom rules;
                    // FitResultsEntity is the only pair in this group that gets a member filled
                    // in.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.FitModels.FitSettingsEntity, DalEntityOldVersionV6.KineticsAffinity.FitModels.FitSettingsEntity>();
               
                    // Parameter pairs copy by name; collection pairs and their item pairs are
                    // registered separately so that the items inside each collection are also
                    // converted to V6 types.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.FittedParameterItemEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.FittedParameterItemEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.ParameterFitOptionsEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.ParameterKeyEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.ParameterKeyEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.ReportParameterCollectionEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.ReportParameterItemEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.ReportParameterItemEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.TemplateParameterCollectionEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Parameters.TemplateParameterItemEntity, DalEntityOldVersionV6.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.ResultTableEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.ResultTableEntity>();
                    // Result columns are polymorphic. A reference declared as ResultColumnEntity
                    // that holds any of the five derived column types is mapped to the matching V6
                    // type.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.ResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.ResultColumnEntity>()
                        .Include<DalEntityOldVersionV5.KineticsAffinity.ResultTable.GeneralResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                        .Include<DalEntityOldVersionV5.KineticsAffinity.ResultTable.InjectResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                        .Include<DalEntityOldVersionV5.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                        .Include<DalEntityOldVersionV5.KineticsAffinity.ResultTable.QualityResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                        .Include<DalEntityOldVersionV5.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                    // Derived column pairs for the Include list above; each inherits the base
                    // column pair's configuration.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.GeneralResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.InjectResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.QualityResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.ResultTableTemplate, DalEntityOldVersionV6.KineticsAffinity.ResultTable.ResultTableTemplate>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.ResultTable.SortEntryEntity, DalEntityOldVersionV6.KineticsAffinity.ResultTable.SortEntryEntity>();

                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.AffinityRangeEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.AffinityRangeEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.ConstantRmaxEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.ConstantRmaxEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.KinCurveEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.KinCurveEntity>();
                    // Derived pair for the ItemEntityBase Include near the top. It copies by name
                    // and inherits the base pair's configuration.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.KineticsEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.KineticsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.KineticsGuiStateEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.KineticsGuiStateEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.OnOffRateEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.OnOffRateEntity>();
               
                    // Offset is set to float.NaN on every converted range, whatever the V5 range
                    // holds. Any comparison with NaN, including NaN == NaN, is false, so code that
                    // needs to detect this value must use float.IsNaN.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.RangeEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.RangeEntity>()
                        .ForMember(dest => dest.Offset, opts => opts.MapFrom(src => float.NaN));
                    // Any RangeEntity nested in the entities mapped here goes through the
                    // RangeEntity pair above, so it also gets the NaN offset.
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.SampleChartRangesEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.SampleChartRangesEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.SampleCurveCollectionEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.KineticsAffinity.Settings.SeriesEntity, DalEntityOldVersionV6.KineticsAffinity.Settings.SeriesEntity>();

                    // Plot axis and boundary pairs copy by name with no custom rules.
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.AxisSettingsEntity, DalEntityOldVersionV6.Plot.AxisSettingsEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.AxisSettingEntity, DalEntityOldVersionV6.Plot.AxisSettingEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.BoundariesEntity, DalEntityOldVersionV6.Plot.BoundariesEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.BoundaryEntity, DalEntityOldVersionV6.Plot.BoundaryEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.InjectMetadataVariableEntity, DalEntityOldVersionV6.Plot.InjectMetadataVariableEntity>();
                    // Derived pair for the ItemEntityBase Include near the top; it copies by name.
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.PlotEntity, DalEntityOldVersionV6.Plot.PlotEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.PlotGuiStateEntity, DalEntityOldVersionV6.Plot.PlotGuiStateEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.VariableEntity, DalEntityOldVersionV6.Plot.VariableEntity>();
                    // These three curve point source pairs are derived types in the
                    // CurveSourceEntity Include list. They are kept with the Plot pairs but are
                    // reached through that base pair when held as a curve source.
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.CurvePointSource.BoundaryValuesSourceEntity, DalEntityOldVersionV6.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.CurvePointSource.CurrentXValueSourceEntity, DalEntityOldVersionV6.Plot.CurvePointSource.CurrentXValueSourceEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.CurvePointSource.FormulaPointSourceEntity, DalEntityOldVersionV6.Plot.CurvePointSource.FormulaPointSourceEntity>();

                    // Ranking and report point adjustment pairs copy by name. The table and row
                    // pairs are registered individually so that nested rows are converted to V6
                    // types.
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.RankingCutOff.RankingEntity, DalEntityOldVersionV6.Plot.RankingCutOff.RankingEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.AdjustedModelBaseEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.AdjustmentForControlEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.BlankSubtractionEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.BlankSubtractionTableEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.ListItemControlTypeEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity, DalEntityOldVersionV6.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

                    // Sensorgram pairs. SensorgramEntity is the fourth derived type in the
                    // ItemEntityBase Include list.
                    cfg.CreateMap<DalEntityOldVersionV5.Sensorgram.ChartTabEntity, DalEntityOldVersionV6.Sensorgram.ChartTabEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Sensorgram.SensorgramEntity, DalEntityOldVersionV6.Sensorgram.SensorgramEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Sensorgram.SensorgramGuiStateEntity, DalEntityOldVersionV6.Sensorgram.SensorgramGuiStateEntity>();

                    // Derived pair for the CurveSourceEntity Include list, kept with the other
                    // Sensorgram pairs.
                    cfg.CreateMap<DalEntityOldVersionV5.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity, DalEntityOldVersionV6.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                    // Last registered pairs. Any further V5/V6 entity pair to be converted needs
                    // its own CreateMap inside this lambda, before the validation below runs.
                    cfg.CreateMap<DalEntityOldVersionV5.Sensorgram.CurveSubtraction.CurveSubtractionEntity, DalEntityOldVersionV6.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();
                    cfg.CreateMap<DalEntityOldVersionV5.Sensorgram.CurveSubtraction.CycleSubtractionEntity, DalEntityOldVersionV6.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();
                }
            ); 
            
            // Throws if any V6 member of a registered pair has no mapping source or rule. A change
            // to either entity version that breaks a pair then stops the converter from being
            // created, instead of leaving a member silently unset.
            configuration.AssertConfigurationIsValid();
            // Runs only if validation passed, so _mapper is never created from a configuration
            // that failed the check.
            _mapper = configuration.CreateMapper();
        }

        /// <summary>
        /// Called from the enum key member rule, once per converted enum key. It tests the value
        /// against four V5 enum types in turn and returns the result of EnumConverter.MapByNameFast
        /// for the matching V6 type, boxed as Enum. A null value passes none of the is tests and so
        /// reaches the throw, as does an enum of any other type.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // Each branch tests the runtime type, then casts and converts to the V6 type of the
            // same name. The order of the checks doesn't matter, because a boxed value has exactly
            // one runtime enum type.
            if (src is DalEntityOldVersionV5.EvaluationCommon.Enums.FlowCellTypeDal)
            {
                return EnumConverter.MapByNameFast<DalEntityOldVersionV6.EvaluationCommon.Enums.FlowCellTypeDal>((DalEntityOldVersionV5.EvaluationCommon.Enums.FlowCellTypeDal)src);
            }
            
            if (src is DalEntityOldVersionV5.EvaluationCommon.Enums.ControlTypeDal)
            {
                return EnumConverter.MapByNameFast<DalEntityOldVersionV6.EvaluationCommon.Enums.ControlTypeDal>((DalEntityOldVersionV5.EvaluationCommon.Enums.ControlTypeDal)src);
            }
            
            if (src is DalEntityOldVersionV5.EvaluationCommon.Enums.SensorgramTypeDal)
            {
                return EnumConverter.MapByNameFast<DalEntityOldVersionV6.EvaluationCommon.Enums.SensorgramTypeDal>((DalEntityOldVersionV5.EvaluationCommon.Enums.SensorgramTypeDal)src);
            }
            
            // Last supported type. Any further enum type used in filter keys needs its own branch
            // here, or its conversion ends at the throw below.
            if (src is DalEntityOldVersionV5.EvaluationCommon.Enums.StepPurposeTypeDal)
            {
                return EnumConverter.MapByNameFast<DalEntityOldVersionV6.EvaluationCommon.Enums.StepPurposeTypeDal>((DalEntityOldVersionV5.EvaluationCommon.Enums.StepPurposeTypeDal)src);
            }

            // The exception propagates out of the mapping and out of Convert, so no converted root
            // is returned for a tree containing an unsupported enum key.
            throw new ArgumentException("not supported enum", nameof(src));
        }
        
        /// <summary>
        /// Takes no input, so every fit result converted from V5 gets the same contents but its own
        /// instances.
        /// </summary>
        private static DalEntityOldVersionV6.KineticsAffinity.FitModels.MissingParametersEntity CreateDefaultMissingParametersEntity()
        {
            // Both lists start empty rather than null. Code reading the converted fit results can
            // enumerate them without a null check, unlike collections copied from V5 under
            // AllowNullCollections.
            return new DalEntityOldVersionV6.KineticsAffinity.FitModels.MissingParametersEntity()
            {
                ParametersInInitialValuesTable = new List<string>(),
                ParametersNotInInitialValuesTable = new List<string>()
            };
        }

        /// <summary>
        /// Returns a newly built V6 root graph. A null source root yields null because of the
        /// AllowNullDestinationValues setting.
        /// </summary>
        public DalEntityOldVersionV6.EvaluationEntityRoot Convert(
            DalEntityOldVersionV5.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Delegates to the private mapper call without further checks, so Convert behaves
            // exactly like mapping the root directly.
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }
        
        /// <summary>
        /// Map picks the pair from the source's runtime type, so a V5 root triggers the root pair
        /// and, through it, every nested pair. An exception from a member rule, such as the enum
        /// throw, ends the whole mapping.
        /// </summary>
        private DalEntityOldVersionV6.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(DalEntityOldVersionV5.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            return _mapper.Map<DalEntityOldVersionV6.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }
    }
}
