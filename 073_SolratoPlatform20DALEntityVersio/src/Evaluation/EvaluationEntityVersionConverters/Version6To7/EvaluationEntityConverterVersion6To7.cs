/*
 * Upgrades a version 6 evaluation entity tree to the version 7 shape through an AutoMapper
 * configuration built once in the constructor. Most type pairs are copied member by member by
 * name, and polymorphic base maps use Include so derived objects keep their runtime type. Custom
 * rules cover the places where V7 changed shape: adjustments become alignments, the
 * fitted-parameter dictionary becomes a list, per-curve removed ranges are gathered into one curve
 * set, and new V7 members get fixed starting values. The configuration is validated and then
 * turned into the mapper, which Convert uses to walk the whole tree and which calls the static
 * helpers below from inside the map rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using V6 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity;
using V7 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version6To7
{
    /// <summary>
    /// One instance holds a single validated mapper, so callers can build the converter once and
    /// call Convert many times. The static helpers use only their arguments and share no state with
    /// each other.
    /// </summary>
    public class EvaluationEntityConverterVersion6To7 
    {
        /// <summary>
        /// Created at the end of the constructor from the validated configuration and only read
        /// afterwards; Convert depends on it being set.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// Registers every V6 to V7 type pair reachable from the root. A pair missing from this
        /// list, or a new V7 member without a rule, makes the validation call below throw, so the
        /// converter can never be built with a gap in its coverage.
        /// </summary>
        public EvaluationEntityConverterVersion6To7()
        {
            var config = new MapperConfiguration(
                cfg =>
                {
                    // With this setting a null collection in the source stays null in the V7
                    // object instead of being replaced by an empty one, so later code must allow
                    // for null lists.
                    cfg.AllowNullCollections = true;
                    // Lets null source values stay null in the target rather than being filled
                    // with new objects.
                    cfg.AllowNullDestinationValues = true;

                    // The root is mapped by member name; each nested member is then resolved
                    // through the maps registered below.
                    cfg.CreateMap<V6.EvaluationEntityRoot, V7.EvaluationEntityRoot>();

                    // Include sends an item declared as the base type to the matching derived map
                    // when its runtime type is one of these four, so a plot stays a plot after
                    // conversion. Each derived pair still needs its own CreateMap, as on the next
                    // lines.
                    cfg.CreateMap<V6.EvaluationCommon.ItemEntityBase, V7.EvaluationCommon.ItemEntityBase>()
                        .Include<V6.EvaluationEntity, V7.EvaluationEntity>()
                        .Include<V6.KineticsAffinity.Settings.KineticsEntity, V7.KineticsAffinity.Settings.KineticsEntity>()
                        .Include<V6.Plot.PlotEntity, V7.Plot.PlotEntity>()
                        .Include<V6.Sensorgram.SensorgramEntity, V7.Sensorgram.SensorgramEntity>();

                    // Derived map that the base include above points to; without it the included
                    // pair has no map to use.
                    cfg.CreateMap<V6.EvaluationEntity, V7.EvaluationEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity,
                        V7.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity,
                        V7.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.ChartSettings.ChartCaptionEntity,
                        V7.EvaluationCommon.ChartSettings.ChartCaptionEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.ChartSettings.ChartSettingsEntity,
                        V7.EvaluationCommon.ChartSettings.ChartSettingsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.ChartSettings.ColorByChoiceEntity,
                        V7.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();
                    // The key entity is polymorphic across five derived key types; each needs both
                    // the Include here and its own CreateMap below.
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                        .Include<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                        .Include<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                        .Include<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                        .Include<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                        .Include<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity,
                        V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();

                    // Value is typed as System.Enum, so name matching cannot pick the target enum
                    // type; ConvertToTargetEnum selects it from the runtime type. An enum value of
                    // any other type, or a null Value, makes that helper throw, which stops the
                    // whole mapping.
                    cfg.CreateMap<V6.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
                            V7.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                        .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

                    // The V7 group entity is created through its constructor with GroupKey and
                    // LongGroupKey, and the remaining members are then filled by name.
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.CurveGroupEntity,
                        V7.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new V7.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.GroupingChoiceEntity,
                            V7.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                        .Include<V6.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity,
                            V7.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.GroupingEntity,
                        V7.EvaluationCommon.CurveGrouping.GroupingEntity>();
                    // Included both from GroupingChoiceEntity above and as a base for the
                    // user-defined variable choice, so a chain of three levels keeps the most
                    // derived runtime type.
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity,
                            V7.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                        .Include<V6.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                            V7.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity,
                        V7.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity,
                        V7.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity,
                        V7.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
                        V7.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity,
                        V7.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity,
                        V7.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity,
                        V7.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();
                    // Export settings form a two-level hierarchy: this base includes the
                    // evaluation-item base, which in turn includes the kinetics, plot and
                    // sensorgram exports further down.
                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                        .Include<V6.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity,
                            V7.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity,
                        V7.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity,
                        V7.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity,
                        V7.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity,
                        V7.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity,
                        V7.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity,
                        V7.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity,
                        V7.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();
                    // V7 renames the adjustments member to alignments, so the value is built by
                    // hand from the V6 AdjustmentsEntity instead of being matched by name.
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.SensorgramChartEntity,
                            V7.EvaluationCommon.SensorgramChart.SensorgramChartEntity>()
                        .ForMember(dest => dest.AlignmentsEntity, opts => opts.MapFrom(
                            src => ConvertAdjustmentsEntityToAlignment(src.AdjustmentsEntity)));

                    // V6 settings have nothing to carry over here, so every converted chart starts
                    // with a fresh, empty ChartRangesEntity.
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity,
                            V7.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>()
                        .ForMember(dest => dest.ChartRangesEntity,
                            opts => opts.MapFrom(src => new V7.EvaluationCommon.RemoveRanges.ChartRangesEntity()));

                    // ConvertUsing hands the whole conversion to the helper, so the member maps
                    // for the detail subtypes further down are skipped whenever a detail is
                    // reached through this base type.
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailEntity,
                            V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                        .ConvertUsing((src, dest) => ConvertAdjustmentDetailEntityToAlignment(src));
                    // Same hand-written conversion as the one used inside
                    // ConvertAdjustmentsEntityToAlignment, so an adjustment reached by either
                    // route gives the same result.
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentEntity,
                            V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>()
                        .ConvertUsing((src, dest) => ConvertAdjustmentEntityToAlignment(src));
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentsEntity,
                            V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>()
                        .ConvertUsing((src, dest) => ConvertAdjustmentsEntityToAlignment(src));
                    // Renamed member: the detail type is cast by its numeric value, which assumes
                    // both enums number their members alike.
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity,
                            V7.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                        .ForMember(dest => dest.AlignmentDetailType, opts => opts.MapFrom(src =>
                            (V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailType)src.AdjustmentDetailType));

                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity,
                            V7.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>()
                        .ForMember(dest => dest.AlignmentDetailType, opts => opts.MapFrom(src =>
                            (V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailType)src.AdjustmentDetailType));

                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity,
                        V7.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity,
                        V7.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity,
                        V7.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();
                    // FlowCell is set to FlowCellTypeDal.Four for every converted curve; no source
                    // member feeds it.
                    cfg.CreateMap<V6.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity,
                            V7.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>()
                        .ForMember(dest => dest.FlowCell, opts => opts.MapFrom(src => FlowCellTypeDal.Four));

                    cfg.CreateMap<V6.EvaluationCommon.SolventCorrection.SolventCorrectionEntity,
                        V7.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.Table.ColumnsEntity, V7.EvaluationCommon.Table.ColumnsEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.Table.SortOrderEntity, V7.EvaluationCommon.Table.SortOrderEntity>();
                    // Curve sources span three namespaces (table, plot and sensorgram); every
                    // subtype must be listed here so a source held through the base type keeps its
                    // runtime type.
                    cfg.CreateMap<V6.EvaluationCommon.Table.CurveSourceEntity, V7.EvaluationCommon.Table.CurveSourceEntity>()
                        .Include<V6.EvaluationCommon.Table.GeneralVariableSourceEntity,
                            V7.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                        .Include<V6.EvaluationCommon.Table.InjectVariableSourceEntity,
                            V7.EvaluationCommon.Table.InjectVariableSourceEntity>()
                        .Include<V6.EvaluationCommon.Table.ReportPointSourceEntity,
                            V7.EvaluationCommon.Table.ReportPointSourceEntity>()
                        .Include<V6.EvaluationCommon.Table.UserDefinedVariableSourceEntity,
                            V7.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                        .Include<V6.Plot.CurvePointSource.BoundaryValuesSourceEntity,
                            V7.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                        .Include<V6.Plot.CurvePointSource.CurrentXValueSourceEntity,
                            V7.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                        .Include<V6.Plot.CurvePointSource.FormulaPointSourceEntity,
                            V7.Plot.CurvePointSource.FormulaPointSourceEntity>()
                        .Include<V6.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity,
                            V7.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.Table.GeneralVariableSourceEntity,
                        V7.EvaluationCommon.Table.GeneralVariableSourceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.Table.InjectVariableSourceEntity,
                        V7.EvaluationCommon.Table.InjectVariableSourceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.Table.ReportPointSourceEntity,
                        V7.EvaluationCommon.Table.ReportPointSourceEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.Table.UserDefinedVariableSourceEntity,
                        V7.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.ColumnDescriptionEntity,
                        V7.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity,
                        V7.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.EditedStepEntity,
                        V7.EvaluationCommon.VariableEdit.EditedStepEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity,
                        V7.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.InjectionDataEditEntity,
                        V7.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.InjectionEditEntity,
                        V7.EvaluationCommon.VariableEdit.InjectionEditEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.StepEntity,
                        V7.EvaluationCommon.VariableEdit.StepEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.VariableEditEntity,
                        V7.EvaluationCommon.VariableEdit.VariableEditEntity>();
                    cfg.CreateMap<V6.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity,
                        V7.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

                    cfg.CreateMap<V6.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity,
                        V7.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

                    cfg.CreateMap<V6.KineticsAffinity.FitModels.FitEntity, V7.KineticsAffinity.FitModels.FitEntity>();

                    // The V6 Parameters dictionary is reshaped into the V7 FittedParameters list
                    // by ConvertParameters. DoNotValidate tells the configuration check that this
                    // source member is deliberately not matched by name.
                    cfg.CreateMap<V6.KineticsAffinity.FitModels.FitResultsEntity,
                            V7.KineticsAffinity.FitModels.FitResultsEntity>()
                        .ForSourceMember(src => src.Parameters, opts => opts.DoNotValidate())
                        .ForMember(dest => dest.FittedParameters,
                            opts => opts.MapFrom(src => ConvertParameters(src.Parameters)));

                    // AfterMap runs once the members, including TemplateParameters, have been
                    // mapped, so the helper edits the finished V7 items rather than the V6 source.
                    cfg.CreateMap<V6.KineticsAffinity.FitModels.FitSettingsEntity,
                            V7.KineticsAffinity.FitModels.FitSettingsEntity>()
                        .AfterMap((source, target) => ConvertToTargetTemplateParameter(target));
                    cfg.CreateMap<V6.KineticsAffinity.FitModels.MissingParametersEntity,
                        V7.KineticsAffinity.FitModels.MissingParametersEntity>();

                    cfg.CreateMap<V6.KineticsAffinity.Parameters.FittedParameterItemEntity,
                        V7.KineticsAffinity.Parameters.FittedParameterItemEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Parameters.ParameterFitOptionsEntity,
                        V7.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Parameters.ReportParameterCollectionEntity,
                        V7.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Parameters.ReportParameterItemEntity,
                        V7.KineticsAffinity.Parameters.ReportParameterItemEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Parameters.TemplateParameterCollectionEntity,
                        V7.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();
                    // Members new in V7 start empty or false here; when these items sit inside a
                    // FitSettingsEntity, the AfterMap above then rewrites them.
                    cfg.CreateMap<V6.KineticsAffinity.Parameters.TemplateParameterItemEntity,
                            V7.KineticsAffinity.Parameters.TemplateParameterItemEntity>()
                        .ForMember(dest => dest.ConnectedTo, opts => opts.MapFrom(src => ""))
                        .ForMember(dest => dest.ControllingOrder, opts => opts.MapFrom(src => false))
                        .ForMember(dest => dest.CurveDisplayed, opts => opts.MapFrom(src => false));

                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.ResultTableEntity,
                        V7.KineticsAffinity.ResultTable.ResultTableEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.ResultColumnEntity,
                            V7.KineticsAffinity.ResultTable.ResultColumnEntity>()
                        .Include<V6.KineticsAffinity.ResultTable.GeneralResultColumnEntity,
                            V7.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                        .Include<V6.KineticsAffinity.ResultTable.InjectResultColumnEntity,
                            V7.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                        .Include<V6.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity,
                            V7.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                        .Include<V6.KineticsAffinity.ResultTable.QualityResultColumnEntity,
                            V7.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                        .Include<V6.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity,
                            V7.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.GeneralResultColumnEntity,
                        V7.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.InjectResultColumnEntity,
                        V7.KineticsAffinity.ResultTable.InjectResultColumnEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity,
                        V7.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.QualityResultColumnEntity,
                        V7.KineticsAffinity.ResultTable.QualityResultColumnEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity,
                        V7.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.ResultTableTemplate,
                        V7.KineticsAffinity.ResultTable.ResultTableTemplate>();
                    cfg.CreateMap<V6.KineticsAffinity.ResultTable.SortEntryEntity,
                        V7.KineticsAffinity.ResultTable.SortEntryEntity>();

                    // Members new in V7 with no V6 source are switched on for every converted
                    // entity.
                    cfg.CreateMap<V6.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity,
                            V7.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>()
                        .ForMember(dest => dest.IsSteadyStateAffinityLineShown, opts => opts.MapFrom(src => true));

                    cfg.CreateMap<V6.KineticsAffinity.Settings.AffinityRangeEntity,
                        V7.KineticsAffinity.Settings.AffinityRangeEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Settings.ConstantRmaxEntity,
                        V7.KineticsAffinity.Settings.ConstantRmaxEntity>();

                    // These two source members move out of the curve and into the kinetics
                    // entity's curve set, built by CreateRemoveRangesCurveSetEntity; DoNotValidate
                    // stops the check from flagging them as unmapped here.
                    cfg.CreateMap<V6.KineticsAffinity.Settings.KinCurveEntity,
                            V7.KineticsAffinity.Settings.KinCurveEntity>()
                        .ForSourceMember(src => src.RemoveRangeAroundInject, opts => opts.DoNotValidate())
                        .ForSourceMember(src => src.RemovedRanges, opts => opts.DoNotValidate());

                    // Built from the whole V6 entity because the ranges are collected across all
                    // series, not from any single member.
                    cfg.CreateMap<V6.KineticsAffinity.Settings.KineticsEntity,
                            V7.KineticsAffinity.Settings.KineticsEntity>()
                        .ForMember(dest => dest.RemoveRangesCurveSetEntity,
                            opts => opts.MapFrom(src => CreateRemoveRangesCurveSetEntity(src)));

                    cfg.CreateMap<V6.KineticsAffinity.Settings.KineticsGuiStateEntity,
                        V7.KineticsAffinity.Settings.KineticsGuiStateEntity>();

                    cfg.CreateMap<V6.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity,
                            V7.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>()
                        .ForMember(dest => dest.IsSteadyStateAffinityLineShown, opts => opts.MapFrom(src => true));

                    // Both data-label members are new in V7 and get default-constructed objects.
                    cfg.CreateMap<V6.KineticsAffinity.Settings.OnOffRateEntity,
                            V7.KineticsAffinity.Settings.OnOffRateEntity>()
                        .ForMember(dest => dest.KineticsDataLabels,
                            opts => opts.MapFrom(src =>
                                new V7.KineticsAffinity.Settings.DataLabelsEntity()))
                        .ForMember(dest => dest.AffinityDataLabels, opts => opts.MapFrom(src =>
                            new V7.KineticsAffinity.Settings.DataLabelsEntity()));

                    // The V6 kinetics range types map onto the shared V7 RemoveRanges types, which
                    // have moved namespace.
                    cfg.CreateMap<V6.KineticsAffinity.Settings.RangeEntity,
                        V7.EvaluationCommon.RemoveRanges.RangeEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Settings.SampleChartRangesEntity,
                        V7.EvaluationCommon.RemoveRanges.ChartRangesEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Settings.SampleCurveCollectionEntity,
                        V7.KineticsAffinity.Settings.SampleCurveCollectionEntity>();
                    cfg.CreateMap<V6.KineticsAffinity.Settings.SeriesEntity, V7.KineticsAffinity.Settings.SeriesEntity>();

                    cfg.CreateMap<V6.Plot.AxisSettingsEntity, V7.Plot.AxisSettingsEntity>();
                    cfg.CreateMap<V6.Plot.AxisSettingEntity, V7.Plot.AxisSettingEntity>();
                    cfg.CreateMap<V6.Plot.BoundariesEntity, V7.Plot.BoundariesEntity>();
                    cfg.CreateMap<V6.Plot.BoundaryEntity, V7.Plot.BoundaryEntity>();
                    cfg.CreateMap<V6.Plot.InjectMetadataVariableEntity, V7.Plot.InjectMetadataVariableEntity>();
                    // DataLabels is new and starts default; the new right axis starts with
                    // autoscale on and its other settings at their defaults.
                    cfg.CreateMap<V6.Plot.PlotEntity, V7.Plot.PlotEntity>()
                        .ForMember(dest => dest.DataLabels,
                            opts => opts.MapFrom(src => new V7.Plot.DataLabelsEntity()))
                        .ForMember(dest => dest.RightAxisSettings, opts => opts.MapFrom(src =>
                            new V7.Plot.RightAxisSettingsEntity
                            {
                                IsAutoscale = true
                            }));

                    cfg.CreateMap<V6.Plot.PlotGuiStateEntity, V7.Plot.PlotGuiStateEntity>();
                    cfg.CreateMap<V6.Plot.VariableEntity, V7.Plot.VariableEntity>();
                    cfg.CreateMap<V6.Plot.CurvePointSource.BoundaryValuesSourceEntity,
                        V7.Plot.CurvePointSource.BoundaryValuesSourceEntity>();
                    cfg.CreateMap<V6.Plot.CurvePointSource.CurrentXValueSourceEntity,
                        V7.Plot.CurvePointSource.CurrentXValueSourceEntity>();
                    cfg.CreateMap<V6.Plot.CurvePointSource.FormulaPointSourceEntity,
                        V7.Plot.CurvePointSource.FormulaPointSourceEntity>();
                    cfg.CreateMap<V6.Plot.RankingCutOff.RankingEntity, V7.Plot.RankingCutOff.RankingEntity>();

                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.AdjustedModelBaseEntity,
                        V7.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.AdjustmentForControlEntity,
                        V7.Plot.ReportPointAdjustment.AdjustmentForControlEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity,
                        V7.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity,
                        V7.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.BlankSubtractionEntity,
                        V7.Plot.ReportPointAdjustment.BlankSubtractionEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.BlankSubtractionTableEntity,
                        V7.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity,
                        V7.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.ListItemControlTypeEntity,
                        V7.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();
                    cfg.CreateMap<V6.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity,
                        V7.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

                    cfg.CreateMap<V6.Sensorgram.ChartTabEntity, V7.Sensorgram.ChartTabEntity>();
                    // V6 sensorgrams carry no removed ranges, so each one gets a curve set with an
                    // empty, non-null Items list.
                    cfg.CreateMap<V6.Sensorgram.SensorgramEntity, V7.Sensorgram.SensorgramEntity>()
                        .ForMember(dest => dest.RemoveRangesCurveSetEntity,
                            opts => opts.MapFrom(src => new V7.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity
                            {
                                Items = new List<V7.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>()
                            }));

                    cfg.CreateMap<V6.Sensorgram.SensorgramGuiStateEntity, V7.Sensorgram.SensorgramGuiStateEntity>();

                    cfg.CreateMap<V6.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity,
                        V7.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();
                    cfg.CreateMap<V6.Sensorgram.CurveSubtraction.CurveSubtractionEntity,
                        V7.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();
                    cfg.CreateMap<V6.Sensorgram.CurveSubtraction.CycleSubtractionEntity,
                        V7.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();
                }
            );


            // Throws at construction if any destination member lacks a source or a rule, so
            // mapping gaps show up here rather than as silently missing data in converted files.
            config.AssertConfigurationIsValid();

            // The mapper is only created after validation has passed.
            _mapper = config.CreateMapper();
        }

        /// <summary>
        /// Turns each dictionary entry into one ParameterEntity: the key supplies Key and
        /// ParameterName, and the value is copied into a new FittedParameterItemEntity with Name,
        /// Value and StandardError. For example, a dictionary with two entries gives a list of two
        /// entities in the dictionary's enumeration order.
        /// </summary>
        private static List<V7.KineticsAffinity.Parameters.ParameterEntity> ConvertParameters(
            Dictionary<V6.KineticsAffinity.Parameters.ParameterKeyEntity, V6.KineticsAffinity.Parameters.FittedParameterItemEntity> parameters)
        {
            // The null-conditional operator makes a null dictionary give a null list instead of an
            // exception, which fits the null-collection setting in the configuration.
            return parameters?.Select(p => new V7.KineticsAffinity.Parameters.ParameterEntity
            {
                ParameterIdentifierEntity = new V7.KineticsAffinity.Parameters.ParameterIdentifierEntity
                {
                    Key = p.Key.Key,
                    ParameterName = p.Key.ParameterName
                },
                FittedParameterItemEntity = new V7.KineticsAffinity.Parameters.FittedParameterItemEntity
                {
                    Name = p.Value.Name,
                    Value = p.Value.Value,
                    StandardError = p.Value.StandardError
                }
            }).ToList();
        }

        /// <summary>
        /// Gathers the curves of every series into one flat list, each entry with its key, a fresh
        /// copy of its removed ranges and its inject flag. For example, if the first series has
        /// null SampleCurves and the second holds three curves, Items has three entries.
        /// SeriesList, every CurveList and every RemovedRanges must be non-null.
        /// </summary>
        private static V7.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity CreateRemoveRangesCurveSetEntity(
            V6.KineticsAffinity.Settings.KineticsEntity kineticsEntity)
        {
            // Series without SampleCurves are skipped instead of being dereferenced; curves keep
            // series order, then their order within each series.
            return new V7.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity
            {
                Items = kineticsEntity.SeriesList.Where(s => s.SampleCurves != null).SelectMany(s => s.SampleCurves.CurveList).Select(c =>
                    new V7.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity
                    {
                        CurveKey = c.CurveKey,
                        RemovedRanges = c.RemovedRanges.Select(r => new V7.EvaluationCommon.RemoveRanges.RangeEntity
                        {
                            Endpoint1 = r.Endpoint1,
                            Endpoint2 = r.Endpoint2,
                            Offset = r.Offset
                        }).ToList(),
                        RemoveRangeAroundInject = c.RemoveRangeAroundInject
                    }).ToList()
            };
        }

        /// <summary>
        /// Picks the V7 enum type that matches the runtime type of the V6 value and passes the
        /// value to EnumConverter.MapByNameFast with that type. The result is returned as
        /// System.Enum so AutoMapper can assign it to the Enum-typed Value member.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // Type patterns never match null, so a null src reaches the throw below just as an
            // unlisted enum type does.
            switch (src)
            {
                // Each case pairs one V6 enum type with its V7 counterpart; a new enum type used
                // as a filter key needs its own case here.
                case V6.EvaluationCommon.Enums.FlowCellTypeDal flowCellTypeDal:
                    return EnumConverter.MapByNameFast<V7.EvaluationCommon.Enums.FlowCellTypeDal>(flowCellTypeDal);
                        
                case V6.EvaluationCommon.Enums.ControlTypeDal controlTypeDal:
                    return EnumConverter.MapByNameFast<V7.EvaluationCommon.Enums.ControlTypeDal>(controlTypeDal);

                case V6.EvaluationCommon.Enums.SensorgramTypeDal sensorgramTypeDal:
                    return EnumConverter.MapByNameFast<V7.EvaluationCommon.Enums.SensorgramTypeDal>(sensorgramTypeDal);

                case V6.EvaluationCommon.Enums.StepPurposeTypeDal stepPurposeTypeDal:
                    return EnumConverter.MapByNameFast<V7.EvaluationCommon.Enums.StepPurposeTypeDal>(stepPurposeTypeDal);
            }

            // Reached for null or for any enum type without a case above; the exception comes out
            // of the Map call and aborts the conversion.
            throw new ArgumentException("not supported enum", nameof(src));
        }
        
        /// <summary>
        /// Runs as AfterMap on the V7 fit settings. TemplateParameters and its Items must be
        /// non-null, and each item is edited in place.
        /// </summary>
        private static void ConvertToTargetTemplateParameter(V7.KineticsAffinity.FitModels.FitSettingsEntity target)
        {
            // Every item is visited, so the changes apply to whatever template parameters the fit
            // model has.
            foreach (var te in target.TemplateParameters.Items)
            {
                // string.Equals here is ordinal and case-sensitive, so "KD" is shown but "kd" is
                // not. Other items keep the false set by the item map.
                if (te.Name.Equals("KD"))
                    te.CurveDisplayed = true;

                // Reset for every item before the model check, so only items of the heterogeneous
                // ligand model below end up linked.
                te.ControllingOrder = false;
                te.ConnectedTo = "";

                // For any other model identifier the loop moves on and the item stays unlinked.
                if (!target.Identifier.Equals("HeterogeneousLigand"))
                    continue;

                // Links the paired parameters of the heterogeneous ligand model both ways. For
                // example, "ka1" gets ConnectedTo "ka2" and ControllingOrder true, while "ka2"
                // points back to "ka1" and keeps ControllingOrder false.
                switch (te.Name)
                {
                    // Of the six linked names, only ka1 is marked as controlling the order.
                    case "ka1":
                        te.ControllingOrder = true;
                        te.ConnectedTo = "ka2";
                        break;
                        
                    case "ka2":
                        te.ConnectedTo = "ka1";
                        break;

                    // Names not listed here, such as "KD", stay unlinked with ConnectedTo empty.
                    case "kd1":
                        te.ConnectedTo = "kd2";
                        break;
                        
                    case "kd2":
                        te.ConnectedTo = "kd1";
                        break;
                        
                    case "Rmax1":
                        te.ConnectedTo = "Rmax2";
                        break;
                        
                    case "Rmax2":
                        te.ConnectedTo = "Rmax1";
                        break;
                }
            }
        }
        
        /// <summary>
        /// Public entry point: returns a new V7 root built from the V6 root. The source is read but
        /// not changed by the maps, and all nested conversion goes through the configured mapper.
        /// </summary>
        public V7.EvaluationEntityRoot Convert(
            V6.EvaluationEntityRoot
                sourceVersionEvaluationEntityRoot)
        {
            // A separate private step keeps the mapper call in one place.
            var targetVersionEvaluationEntityRoot =
                MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);

            return targetVersionEvaluationEntityRoot;
        }

        /// <summary>
        /// A single Map call converts the whole tree; nested types go through the maps and helpers
        /// registered in the constructor.
        /// </summary>
        private V7.EvaluationEntityRoot
            MapEvalEntityRootSourceToTarget(V6.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            //
            // do the magic in AutoMapper configuration
            //
            var sourceMapToTarget = _mapper.Map<V7.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);

            return sourceMapToTarget;
        }

        /// <summary>
        /// Builds all three V7 alignments from the two V6 adjustments: the X alignment from the X
        /// adjustment, and both Y alignments from the one Y adjustment. src and its
        /// SelectedYAxisAdjustment must be non-null, since both are read without null checks.
        /// </summary>
        private static V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity ConvertAdjustmentsEntityToAlignment(
            V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentsEntity src)
        {
            // UseYNormalization starts false, so the zero alignment is the one active after
            // conversion, while the normalize alignment carries a copy of the same Y setting.
            var entity = new V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity
            {
                UseYNormalization = false,

                SelectedXAxisAlignment = ConvertAdjustmentEntityToAlignment(src.SelectedXAxisAdjustment),
                SelectedYAxisAlignmentZero = ConvertAdjustmentEntityToAlignment(src.SelectedYAxisAdjustment),
                SelectedYAxisAlignmentNormalize = new V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity
                {
                    AlignmentType = (V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentType)src.SelectedYAxisAdjustment.AdjustmentType,
                    SelectedAlignmentDetailEntity =
                        ConvertAdjustmentDetailEntityToAlignment(
                            src.SelectedYAxisAdjustment.SelectedAdjustmentDetailEntity)
                }
            };

            // The normalize alignment casts the type by its numeric value while the zero alignment
            // maps it by case, so the two agree only if the enums number NoAdjustment,
            // InjectionAdjustment and ReportPointAdjustment like their V7 counterparts.
            return entity;
        }

        /// <summary>
        /// Maps the adjustment type case by case and converts the selected detail. src must be
        /// non-null.
        /// </summary>
        private static V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity ConvertAdjustmentEntityToAlignment(
            V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentEntity src)
        {
            // A fresh entity, so any AlignmentType value not matched below stays as the
            // AlignmentEntity constructor leaves it.
            var entity = new V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity();
            // Each V6 adjustment kind becomes the matching alignment kind, for example
            // InjectionAdjustment becomes InjectionAlignment.
            switch (src.AdjustmentType)
            {
                case V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentType.NoAdjustment:
                    entity.AlignmentType = V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.NoAlignment;
                    break;
                case V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentType.InjectionAdjustment:
                    entity.AlignmentType = V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.InjectionAlignment;
                    break;
                case V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentType.ReportPointAdjustment:
                    entity.AlignmentType = V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentType.ReportPointAlignment;
                    break;
            }

            // May set null: the detail helper returns null for a missing detail or for a detail
            // whose type tag does not match its runtime class.
            entity.SelectedAlignmentDetailEntity = ConvertAdjustmentDetailEntityToAlignment(src.SelectedAdjustmentDetailEntity);

            return entity;
        }

        /// <summary>
        /// Rebuilds a detail as the matching V7 subclass. A case fires only when the type tag and
        /// the runtime class agree; every other combination gives null.
        /// </summary>
        private static V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity ConvertAdjustmentDetailEntityToAlignment(
            V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailEntity src)
        {
            // A missing detail stays missing instead of failing.
            if (src == null)
                return null;

            // Switching on the tag alone is not enough; the when clauses also check the runtime
            // type, so the casts below cannot fail.
            switch (src.AdjustmentDetailType)
            {
                // Injection detail: the indexes are copied, while the inject type and injection
                // event are cast by numeric value into the V7 enums.
                case V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailType.InjectionDetail
                    when src is V6.EvaluationCommon.SensorgramChart.Adjustments.InjectionDetailEntity injectionDetailEntity:

                    return new V7.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity
                    {
                        AlignmentDetailType =
                            (V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailType)src.AdjustmentDetailType,
                        SubInjectionIndex = injectionDetailEntity.SubInjectionIndex,
                        InjectType = (V7.EvaluationCommon.Enums.InjectionTypeDal)injectionDetailEntity.InjectType,
                        InjectionEvent = (V7.EvaluationCommon.SensorgramChart.Alignments.InjectionEvent)injectionDetailEntity.InjectionEvent,
                        InjectionIndex = injectionDetailEntity.InjectionIndex
                    };


                // Report point detail: the nested key is rebuilt first, because V7 builds its
                // injection descriptor through a constructor.
                case V6.EvaluationCommon.SensorgramChart.Adjustments.AdjustmentDetailType.ReportPointDetail
                    when src is V6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointDetailEntity reportPointDetailEntity:

                    var reportPointKeyEntity =
                        ConvertAdjustmentReportPointKeyEntityToAlignment(reportPointDetailEntity.ReportPointKeyEntity);

                    // The detail type is cast numerically, in the same way as the member maps for
                    // these subtypes.
                    return new V7.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity
                    {
                        AlignmentDetailType =
                            (V7.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailType)src.AdjustmentDetailType,
                        ReportPointKeyEntity = reportPointKeyEntity
                    };
            }

            // Reached for detail types with no case, or when the tag says one subtype but the
            // object is another, for example InjectionDetail on a ReportPointDetailEntity; the
            // detail is dropped as null.
            return null;
        }

        /// <summary>
        /// Copies the report point type, then rebuilds the nested injection descriptor. src, its
        /// InjectionTypeAndIndexAndSubIndexEntity and the inner InjectionTypeAndIndexEntity must
        /// all be non-null.
        /// </summary>
        private static V7.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity ConvertAdjustmentReportPointKeyEntityToAlignment(
            V6.EvaluationCommon.SensorgramChart.Adjustments.ReportPointKeyEntity src)
        {
            var entity = new V7.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity {ReportPointType = src.ReportPointType};

            // Held in a local only to shorten the nested reads below.
            var injectionTypeAndIndexAndSubIndexEntity = src.InjectionTypeAndIndexAndSubIndexEntity;
            // The inner index is copied and the injection type is cast by numeric value into the
            // V7 enum.
            var innerEntity = new V7.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity
            {
                Index = injectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.Index,
                InjectionType = (V7.EvaluationCommon.Enums.InjectionTypeDal)injectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.InjectionType
            };

            // The V7 descriptor takes the inner entity, sub-injection count and sub-injection
            // index through its constructor, in that order.
            entity.InjectionTypeAndIndexAndSubIndexEntity = new V7.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity(innerEntity,
                injectionTypeAndIndexAndSubIndexEntity.SubInjectionCount,
                injectionTypeAndIndexAndSubIndexEntity.SubInjectionIndex);
            return entity;
        }
    }
}
