/*
 * Upgrades a version 9 evaluation entity tree to its version 10 shape using AutoMapper. The
 * constructor registers a map for each V9-to-V10 type pair, validates the configuration and keeps
 * the resulting mapper; Convert then runs that mapper on a root object. Most pairs copy members by
 * matching names. The exceptions are enum-key values, which are rebuilt through
 * ConvertToTargetEnum; curve groups, which are created through a constructor; and report-point
 * control adjustments. For the control adjustments, the V9 selected-control strings are parsed
 * with ControlPattern into a control type, a solution name and a concentration. A row-level fit
 * flag and a table-level group-by-concentration flag are derived from the same strings. The static
 * helpers keep no state, so the mapper, set once in the constructor, is the only shared state.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using AutoMapper;
using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using V9 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity;
using V10 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version9To10;

/// <summary>
/// All configuration work happens once, in the constructor, and Convert reuses the result, so one
/// instance can convert many roots.
/// </summary>
public class EvaluationEntityConverterVersion9To10
{
    /// <summary>
    /// Built once in the constructor from the validated configuration and never reassigned; every
    /// conversion goes through it.
    /// </summary>
    private readonly IMapper _mapper;

    /// <summary>
    /// Matches V9 control text of the form 'Type: Solution [Conc=value]'. Group 1 is a run of word
    /// characters followed by ': '. Group 2 is greedy, so it runs up to the last ' [Conc=' in the
    /// text. Group 3 is everything up to the final ']'. For 'PositiveControl: Buffer A [Conc=1,5]'
    /// the groups are 'PositiveControl', 'Buffer A' and '1,5'. The text 'Sample [Conc=0]' has no
    /// colon and does not match, which is why it is checked separately.
    /// </summary>
    private const string ControlPattern = @"^(\w+): (.*) \[Conc=(.*(?=\]))]$";

    /// <summary>
    /// Builds the full configuration, validates it and creates the mapper; an invalid configuration
    /// throws from here, so no half-configured instance exists.
    /// </summary>
    public EvaluationEntityConverterVersion9To10()
    {
        // Each CreateMap below pairs a V9 type with the V10 type of the same name. Members are
        // copied by matching names unless a ForMember or ConstructUsing overrides them.
        var configuration = new MapperConfiguration(cfg =>
        {
            // A null source collection stays null in the target rather than being replaced by an
            // empty collection.
            cfg.AllowNullCollections = true;
            // Null source values map to null destination members instead of newly created default
            // objects.
            cfg.AllowNullDestinationValues = true;
            // Lets a type pair that is configured in more than one place be merged into one map
            // instead of being rejected as a duplicate.
            cfg.Advanced.AllowAdditiveTypeMapCreation = true;

            // Entry map used by Convert; as AutoMapper walks the root's members, it pulls in the
            // maps registered below.
            cfg.CreateMap<V9.EvaluationEntityRoot, V10.EvaluationEntityRoot>();

            // Include makes a member declared as ItemEntityBase map to the V10 counterpart of its
            // runtime subtype, so an evaluation, kinetics, plot or sensorgram item keeps its
            // concrete type. Each included pair is also registered with its own CreateMap, which
            // supplies its member mappings.
            cfg.CreateMap<V9.EvaluationCommon.ItemEntityBase, V10.EvaluationCommon.ItemEntityBase>()
                .Include<V9.EvaluationEntity, V10.EvaluationEntity>()
                .Include<V9.KineticsAffinity.Settings.KineticsEntity, V10.KineticsAffinity.Settings.KineticsEntity>()
                .Include<V9.Plot.PlotEntity, V10.Plot.PlotEntity>()
                .Include<V9.Sensorgram.SensorgramEntity, V10.Sensorgram.SensorgramEntity>();

            // Like the other included subtypes, EvaluationEntity still needs its own map, because
            // Include only routes to it.
            cfg.CreateMap<V9.EvaluationEntity, V10.EvaluationEntity>();

            #region EvaluationCommon

            #region BlankSubtraction

            cfg.CreateMap<V9.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity, V10.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();

            cfg.CreateMap<V9.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity, V10.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

            #endregion

            #region ChartSettings

            cfg.CreateMap<V9.EvaluationCommon.ChartSettings.ChartCaptionEntity, V10.EvaluationCommon.ChartSettings.ChartCaptionEntity>();

            cfg.CreateMap<V9.EvaluationCommon.ChartSettings.ChartSettingsEntity, V10.EvaluationCommon.ChartSettings.ChartSettingsEntity>();

            cfg.CreateMap<V9.EvaluationCommon.ChartSettings.ColorByChoiceEntity, V10.EvaluationCommon.ChartSettings.ColorByChoiceEntity>();

            #endregion

            #region CurveFilter

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterEntity, V10.EvaluationCommon.CurveFilter.CurveFilterEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity>();

            // Polymorphic key: each of the five key subtypes is routed to its own map, and only
            // the enum key needs custom handling of its value.
            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
                .Include<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
                .Include<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
                .Include<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
                .Include<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();

            // The value is handed over as a System.Enum, and ConvertToTargetEnum chooses the V10
            // enum type from its runtime type. An enum outside the four handled types makes the
            // mapping throw.
            cfg.CreateMap<V9.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity, V10.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
                .ForMember(dest => dest.Value, opts =>
                {
                    opts.MapFrom(src => ConvertToTargetEnum(src.Value));
                });

            #endregion

            #region CurveGrouping

            // The V10 curve group is created through its constructor from GroupKey and
            // LongGroupKey; any other members are then filled by name as usual.
            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.CurveGroupEntity, V10.EvaluationCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new V10.EvaluationCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));

            // Included so that a grouping choice which is really an injection choice, or the
            // user-defined variable choice below it, keeps its subtype. The include chain
            // continues on the injection map.
            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.GroupingChoiceEntity, V10.EvaluationCommon.CurveGrouping.GroupingChoiceEntity>()
                .Include<V9.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity, V10.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.GroupingEntity, V10.EvaluationCommon.CurveGrouping.GroupingEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity, V10.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
                .Include<V9.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity, V10.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity, V10.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity, V10.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity, V10.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity, V10.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

            #endregion

            #region CurveInjection

            cfg.CreateMap<V9.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity, V10.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity, V10.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity>();

            cfg.CreateMap<V9.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity, V10.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

            #endregion

            #region EvaluationExport

            // Export entries are polymorphic. The evaluation-item branch is included here, and its
            // own subtypes are included again on the next base map, giving a two-level hierarchy.
            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportEntity>();

            // Second level of the export hierarchy: kinetics/affinity, plot and sensorgram exports
            // derive from the evaluation-item base.
            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>()
                .Include<V9.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();

            cfg.CreateMap<V9.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity, V10.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

            #endregion

            #region EvaluationTemplate

            cfg.CreateMap<V9.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity, V10.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

            #endregion

            #region MarkerAssignment

            cfg.CreateMap<V9.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity, V10.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity>();

            cfg.CreateMap<V9.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity, V10.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity>();

            #endregion

            #region MarkerDefinitions

            cfg.CreateMap<V9.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity, V10.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity>();

            cfg.CreateMap<V9.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity, V10.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

            #endregion

            #region ReportPointDefinition

            cfg.CreateMap<V9.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity, V10.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

            #endregion

            #region SensorgramChart

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.SensorgramChartEntity, V10.EvaluationCommon.SensorgramChart.SensorgramChartEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity, V10.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity>();

            #region Alignments

            // Alignment details are mapped polymorphically into injection or report-point details.
            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity, V10.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
                .Include<V9.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity, V10.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
                .Include<V9.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity, V10.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity, V10.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity, V10.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity, V10.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity, V10.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity, V10.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();

            #endregion

            #region ShowReportPointSettings

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity, V10.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity, V10.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

            #endregion

            #endregion

            #region SolventCorrection

            cfg.CreateMap<V9.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity, V10.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity>();

            cfg.CreateMap<V9.EvaluationCommon.SolventCorrection.SolventCorrectionEntity, V10.EvaluationCommon.SolventCorrection.SolventCorrectionEntity>();

            #endregion

            #region Table

            cfg.CreateMap<V9.EvaluationCommon.Table.ColumnsEntity, V10.EvaluationCommon.Table.ColumnsEntity>();

            cfg.CreateMap<V9.EvaluationCommon.Table.SortOrderEntity, V10.EvaluationCommon.Table.SortOrderEntity>();

            // Curve sources span several namespaces. Table variable sources, the plot point
            // sources and the sensorgram subtracted-curves source are all mapped back to their own
            // subtype through this one base map.
            cfg.CreateMap<V9.EvaluationCommon.Table.CurveSourceEntity, V10.EvaluationCommon.Table.CurveSourceEntity>()
                .Include<V9.EvaluationCommon.Table.GeneralVariableSourceEntity, V10.EvaluationCommon.Table.GeneralVariableSourceEntity>()
                .Include<V9.EvaluationCommon.Table.InjectVariableSourceEntity, V10.EvaluationCommon.Table.InjectVariableSourceEntity>()
                .Include<V9.EvaluationCommon.Table.ReportPointSourceEntity, V10.EvaluationCommon.Table.ReportPointSourceEntity>()
                .Include<V9.EvaluationCommon.Table.UserDefinedVariableSourceEntity, V10.EvaluationCommon.Table.UserDefinedVariableSourceEntity>()
                .Include<V9.Plot.CurvePointSource.BoundaryValuesSourceEntity, V10.Plot.CurvePointSource.BoundaryValuesSourceEntity>()
                .Include<V9.Plot.CurvePointSource.CurrentXValueSourceEntity, V10.Plot.CurvePointSource.CurrentXValueSourceEntity>()
                .Include<V9.Plot.CurvePointSource.FormulaPointSourceEntity, V10.Plot.CurvePointSource.FormulaPointSourceEntity>()
                .Include<V9.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity, V10.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.Table.GeneralVariableSourceEntity, V10.EvaluationCommon.Table.GeneralVariableSourceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.Table.InjectVariableSourceEntity, V10.EvaluationCommon.Table.InjectVariableSourceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.Table.ReportPointSourceEntity, V10.EvaluationCommon.Table.ReportPointSourceEntity>();

            cfg.CreateMap<V9.EvaluationCommon.Table.UserDefinedVariableSourceEntity, V10.EvaluationCommon.Table.UserDefinedVariableSourceEntity>();

            #endregion

            #region VariableEdit

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.ColumnDescriptionEntity, V10.EvaluationCommon.VariableEdit.ColumnDescriptionEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity, V10.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.EditedStepEntity, V10.EvaluationCommon.VariableEdit.EditedStepEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity, V10.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.InjectionDataEditEntity, V10.EvaluationCommon.VariableEdit.InjectionDataEditEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.InjectionEditEntity, V10.EvaluationCommon.VariableEdit.InjectionEditEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.StepEntity, V10.EvaluationCommon.VariableEdit.StepEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.VariableEditEntity, V10.EvaluationCommon.VariableEdit.VariableEditEntity>();

            cfg.CreateMap<V9.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity, V10.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity>();

            #endregion

            #region RemoveRanges

            cfg.CreateMap<V9.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity, V10.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity>();

            cfg.CreateMap<V9.EvaluationCommon.RemoveRanges.ChartRangesEntity, V10.EvaluationCommon.RemoveRanges.ChartRangesEntity>();

            cfg.CreateMap<V9.EvaluationCommon.RemoveRanges.RangeEntity, V10.EvaluationCommon.RemoveRanges.RangeEntity>();

            cfg.CreateMap<V9.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity, V10.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity>();

            #endregion

            #endregion

            #region KineticsAffinity

            #region BlankSubtraction

            cfg.CreateMap<V9.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity, V10.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();

            #endregion

            #region FitModels

            cfg.CreateMap<V9.KineticsAffinity.FitModels.FitEntity, V10.KineticsAffinity.FitModels.FitEntity>();

            cfg.CreateMap<V9.KineticsAffinity.FitModels.FitResultsEntity, V10.KineticsAffinity.FitModels.FitResultsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.FitModels.FitSettingsEntity, V10.KineticsAffinity.FitModels.FitSettingsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.FitModels.MissingParametersEntity, V10.KineticsAffinity.FitModels.MissingParametersEntity>();

            #endregion

            #region Parameters

            cfg.CreateMap<V9.KineticsAffinity.Parameters.FittedParameterItemEntity, V10.KineticsAffinity.Parameters.FittedParameterItemEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.ParameterFitOptionsEntity, V10.KineticsAffinity.Parameters.ParameterFitOptionsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.ReportParameterCollectionEntity, V10.KineticsAffinity.Parameters.ReportParameterCollectionEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.ReportParameterItemEntity, V10.KineticsAffinity.Parameters.ReportParameterItemEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.TemplateParameterCollectionEntity, V10.KineticsAffinity.Parameters.TemplateParameterCollectionEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.TemplateParameterItemEntity, V10.KineticsAffinity.Parameters.TemplateParameterItemEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.ParameterEntity, V10.KineticsAffinity.Parameters.ParameterEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Parameters.ParameterIdentifierEntity, V10.KineticsAffinity.Parameters.ParameterIdentifierEntity>();

            #endregion

            #region ResultTable

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.ResultTableEntity, V10.KineticsAffinity.ResultTable.ResultTableEntity>();

            // Result columns keep their concrete column kind through these includes.
            cfg.CreateMap<V9.KineticsAffinity.ResultTable.ResultColumnEntity, V10.KineticsAffinity.ResultTable.ResultColumnEntity>()
                .Include<V9.KineticsAffinity.ResultTable.GeneralResultColumnEntity, V10.KineticsAffinity.ResultTable.GeneralResultColumnEntity>()
                .Include<V9.KineticsAffinity.ResultTable.InjectResultColumnEntity, V10.KineticsAffinity.ResultTable.InjectResultColumnEntity>()
                .Include<V9.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity, V10.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>()
                .Include<V9.KineticsAffinity.ResultTable.QualityResultColumnEntity, V10.KineticsAffinity.ResultTable.QualityResultColumnEntity>()
                .Include<V9.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity, V10.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.GeneralResultColumnEntity, V10.KineticsAffinity.ResultTable.GeneralResultColumnEntity>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.InjectResultColumnEntity, V10.KineticsAffinity.ResultTable.InjectResultColumnEntity>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity, V10.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.QualityResultColumnEntity, V10.KineticsAffinity.ResultTable.QualityResultColumnEntity>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity, V10.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.ResultTableTemplate, V10.KineticsAffinity.ResultTable.ResultTableTemplate>();

            cfg.CreateMap<V9.KineticsAffinity.ResultTable.SortEntryEntity, V10.KineticsAffinity.ResultTable.SortEntryEntity>();

            #endregion

            #region Settings

            cfg.CreateMap<V9.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity, V10.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.AffinityRangeEntity, V10.KineticsAffinity.Settings.AffinityRangeEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.ConstantRmaxEntity, V10.KineticsAffinity.Settings.ConstantRmaxEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.KinCurveEntity, V10.KineticsAffinity.Settings.KinCurveEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.KineticsEntity, V10.KineticsAffinity.Settings.KineticsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.DataLabelsEntity, V10.KineticsAffinity.Settings.DataLabelsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.KineticsGuiStateEntity, V10.KineticsAffinity.Settings.KineticsGuiStateEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity, V10.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.OnOffRateEntity, V10.KineticsAffinity.Settings.OnOffRateEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.SampleCurveCollectionEntity, V10.KineticsAffinity.Settings.SampleCurveCollectionEntity>();

            cfg.CreateMap<V9.KineticsAffinity.Settings.SeriesEntity, V10.KineticsAffinity.Settings.SeriesEntity>();

            #endregion

            #endregion

            #region Plot

            cfg.CreateMap<V9.Plot.AxisSettingsEntity, V10.Plot.AxisSettingsEntity>();

            cfg.CreateMap<V9.Plot.AxisSettingEntity, V10.Plot.AxisSettingEntity>();

            cfg.CreateMap<V9.Plot.BoundariesEntity, V10.Plot.BoundariesEntity>();

            cfg.CreateMap<V9.Plot.BoundaryEntity, V10.Plot.BoundaryEntity>();

            cfg.CreateMap<V9.Plot.InjectMetadataVariableEntity, V10.Plot.InjectMetadataVariableEntity>();

            cfg.CreateMap<V9.Plot.PlotEntity, V10.Plot.PlotEntity>();

            cfg.CreateMap<V9.Plot.RightAxisSettingsEntity, V10.Plot.RightAxisSettingsEntity>();

            cfg.CreateMap<V9.Plot.PlotGuiStateEntity, V10.Plot.PlotGuiStateEntity>();

            cfg.CreateMap<V9.Plot.VariableEntity, V10.Plot.VariableEntity>();

            cfg.CreateMap<V9.Plot.DataLabelsEntity, V10.Plot.DataLabelsEntity>();

            // These three point-source maps are the ones included from the CurveSourceEntity base
            // map in the Table region.
            cfg.CreateMap<V9.Plot.CurvePointSource.BoundaryValuesSourceEntity, V10.Plot.CurvePointSource.BoundaryValuesSourceEntity>();

            cfg.CreateMap<V9.Plot.CurvePointSource.CurrentXValueSourceEntity, V10.Plot.CurvePointSource.CurrentXValueSourceEntity>();

            cfg.CreateMap<V9.Plot.CurvePointSource.FormulaPointSourceEntity, V10.Plot.CurvePointSource.FormulaPointSourceEntity>();

            cfg.CreateMap<V9.Plot.RankingCutOff.RankingEntity, V10.Plot.RankingCutOff.RankingEntity>();

            cfg.CreateMap<V9.Plot.ReportPointAdjustment.AdjustedModelBaseEntity, V10.Plot.ReportPointAdjustment.AdjustedModelBaseEntity>();

            // GroupByConcentration has no V9 counterpart and is derived from the table rows. It is
            // true unless some row's positive or negative control names a group without a
            // concentration, so a table with no rows yields true.
            cfg.CreateMap<V9.Plot.ReportPointAdjustment.AdjustmentForControlEntity, V10.Plot.ReportPointAdjustment.AdjustmentForControlEntity>()
                .ForMember(dest => dest.GroupByConcentration, opts =>
                {
                    // Works on the V9 row strings, before the row map below turns them into
                    // structured controls; Any stops at the first row that qualifies.
                    opts.MapFrom(src => !src.AdjustmentForControlTableEntity.Rows.Any(IsGroupWithoutConcentrationUsed));
                });

            cfg.CreateMap<V9.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity, V10.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity>();

            // Three row members change shape: the V9 selected-control strings become
            // ListItemControlTypeEntity objects, and a new flag records whether the negative
            // control is fitted.
            cfg.CreateMap<V9.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity, V10.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>()
                .ForMember(dest => dest.UseFitForNegativeControl, opts =>
                {
                    // True for any non-empty negative control other than 'None', including 'Sample
                    // [Conc=0]' and texts that do not match ControlPattern.
                    opts.MapFrom(src => IsControlFitUsed(src.SelectedNegativeControl));
                })
                .ForMember(dest => dest.SelectedPositiveControl, opts =>
                {
                    // The column's own type is passed in, so a positive-control text without the
                    // 'Type: ... [Conc=...]' form is still typed as a positive control.
                    opts.MapFrom(src => ParseControlType(src.SelectedPositiveControl, V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal.PositiveControl));
                })
                .ForMember(dest => dest.SelectedNegativeControl, opts =>
                {
                    // Same parsing for the negative control; when the text matches the pattern,
                    // the type named inside the text wins over this default.
                    opts.MapFrom(src => ParseControlType(src.SelectedNegativeControl, V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal.NegativeControl));
                });

            cfg.CreateMap<V9.Plot.ReportPointAdjustment.BlankSubtractionEntity, V10.Plot.ReportPointAdjustment.BlankSubtractionEntity>();

            cfg.CreateMap<V9.Plot.ReportPointAdjustment.BlankSubtractionTableEntity, V10.Plot.ReportPointAdjustment.BlankSubtractionTableEntity>();

            cfg.CreateMap<V9.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity, V10.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();

            // Maps V9 ListItemControlTypeEntity values that already exist in structured form. The
            // SelectedPositiveControl and SelectedNegativeControl row members do not use it,
            // because ParseControlType builds them from strings.
            cfg.CreateMap<V9.Plot.ReportPointAdjustment.ListItemControlTypeEntity, V10.Plot.ReportPointAdjustment.ListItemControlTypeEntity>();

            cfg.CreateMap<V9.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity, V10.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

            #endregion

            #region Sensorgram

            cfg.CreateMap<V9.Sensorgram.ChartTabEntity, V10.Sensorgram.ChartTabEntity>();

            cfg.CreateMap<V9.Sensorgram.SensorgramEntity, V10.Sensorgram.SensorgramEntity>();

            cfg.CreateMap<V9.Sensorgram.SensorgramGuiStateEntity, V10.Sensorgram.SensorgramGuiStateEntity>();

            // Also included from the CurveSourceEntity base map in the Table region.
            cfg.CreateMap<V9.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity, V10.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity>();

            #region CurveSubtraction

            cfg.CreateMap<V9.Sensorgram.CurveSubtraction.CurveSubtractionEntity, V10.Sensorgram.CurveSubtraction.CurveSubtractionEntity>();

            cfg.CreateMap<V9.Sensorgram.CurveSubtraction.CycleSubtractionEntity, V10.Sensorgram.CurveSubtraction.CycleSubtractionEntity>();

            #endregion

            #endregion
        });

        // Throws at construction if any V10 destination member is neither matched by name nor
        // configured. A member added to V10 without a mapping therefore surfaces here instead of
        // silently staying at its default.
        configuration.AssertConfigurationIsValid();

        // The mapper is created only after validation succeeds.
        _mapper = configuration.CreateMapper();
    }

    /// <summary>
    /// Translates an enum value held as System.Enum into the V10 enum of the same type name. It
    /// tests the runtime type against four V9 enums in turn and delegates to
    /// EnumConverter.MapByNameFast with the matching V10 type. Only FlowCellTypeDal,
    /// ControlTypeDal, SensorgramTypeDal and StepPurposeTypeDal are handled.
    /// </summary>
    private static System.Enum ConvertToTargetEnum(System.Enum src)
    {
        if (src is V9.EvaluationCommon.Enums.FlowCellTypeDal sEnum)
        {
            return EnumConverter.MapByNameFast<V10.EvaluationCommon.Enums.FlowCellTypeDal>(sEnum);
        }

        if (src is V9.EvaluationCommon.Enums.ControlTypeDal ctEnum)
        {
            return EnumConverter.MapByNameFast<V10.EvaluationCommon.Enums.ControlTypeDal>(ctEnum);
        }

        if (src is V9.EvaluationCommon.Enums.SensorgramTypeDal stEnum)
        {
            return EnumConverter.MapByNameFast<V10.EvaluationCommon.Enums.SensorgramTypeDal>(stEnum);
        }

        if (src is V9.EvaluationCommon.Enums.StepPurposeTypeDal step)
        {
            return EnumConverter.MapByNameFast<V10.EvaluationCommon.Enums.StepPurposeTypeDal>(step);
        }

        // Reached for any other enum type and also for null, since no type pattern matches null;
        // the exception aborts the whole mapping.
        throw new ArgumentException("not supported enum", nameof(src));
    }

    /// <summary>
    /// Public entry point: maps a complete V9 root, with everything beneath it, into a new V10
    /// root.
    /// </summary>
    public V10.EvaluationEntityRoot Convert(V9.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
    {
        return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
    }

    /// <summary>
    /// The destination type is given explicitly, and the argument's type selects the root map
    /// registered in the constructor.
    /// </summary>
    private V10.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(V9.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
    {
        return _mapper.Map<V10.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
    }

    /// <summary>
    /// Decides whether a selected-control text names any control at all. Null, empty and exactly
    /// 'None' count as no control. The comparison is ordinal, so 'none' or ' None' count as a
    /// control.
    /// </summary>
    private static bool IsControlFitUsed(string selectedControl)
    {
        return !string.IsNullOrEmpty(selectedControl)
               && !string.Equals(selectedControl, "None", StringComparison.Ordinal);
    }

    /// <summary>
    /// Row-level check used by the GroupByConcentration mapping: a row qualifies if either its
    /// positive or its negative control names a group without a concentration.
    /// </summary>
    private static bool IsGroupWithoutConcentrationUsed(V9.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity row)
    {
        return IsGroupWithoutConcentrationUsed(row.SelectedPositiveControl)
               || IsGroupWithoutConcentrationUsed(row.SelectedNegativeControl);
    }

    /// <summary>
    /// A control text names a group without a concentration when it is a real control, is not the
    /// special 'Sample [Conc=0]' text and does not fit ControlPattern. For example, 'Buffer A'
    /// gives true, while 'PositiveControl: Buffer A [Conc=2]' and 'None' both give false.
    /// </summary>
    private static bool IsGroupWithoutConcentrationUsed(string selectedControl)
    {
        // The order matters: IsControlFitUsed rules out null first, so Regex.Match, which throws
        // on a null input, is never reached with one.
        return IsControlFitUsed(selectedControl)
               && !IsSampleZeroFitUsed(selectedControl)
               && !Regex.Match(selectedControl, ControlPattern).Success;
    }

    /// <summary>
    /// Recognises the one sample-at-zero text exactly and ordinally. It must be tested before
    /// ControlPattern, because this text does not match the pattern.
    /// </summary>
    private static bool IsSampleZeroFitUsed(string selectedControl)
    {
        return string.Equals(selectedControl, "Sample [Conc=0]", StringComparison.Ordinal);
    }

    /// <summary>
    /// Turns a V9 control string into a V10 structured control. Four cases are tested in order: no
    /// control, the sample-at-zero text, free text that does not fit ControlPattern, and a full
    /// 'Type: Solution [Conc=value]' text. The second argument is the default type and is used for
    /// free text only.
    /// </summary>
    private static V10.Plot.ReportPointAdjustment.ListItemControlTypeEntity ParseControlType(string selectedControl, V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal positiveOrNegativeControlType)
    {
        // Null, empty or 'None' gives no type, no solution and no concentration.
        if (!IsControlFitUsed(selectedControl))
        {
            return new V10.Plot.ReportPointAdjustment.ListItemControlTypeEntity
            {
                ControlType = V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal.None,
                Solution = null,
                Concentration = null,
            };
        }

        // Fixed result for the sample at zero concentration; the solution is set to the text
        // 'None'.
        if (IsSampleZeroFitUsed(selectedControl))
        {
            return new V10.Plot.ReportPointAdjustment.ListItemControlTypeEntity
            {
                ControlType = V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal.Sample,
                Solution = "None",
                Concentration = 0,
            };
        }

        // Only reached with a non-null text that is neither 'None' nor the sample-at-zero text.
        var match = Regex.Match(selectedControl, ControlPattern);

        // Free text such as 'Buffer A' is kept whole as the solution name and typed with the
        // column default, with no concentration.
        if (!match.Success)
        {
            return new V10.Plot.ReportPointAdjustment.ListItemControlTypeEntity
            {
                ControlType = positiveOrNegativeControlType,
                Solution = selectedControl,
                Concentration = null,
            };
        }

        // A type word that ReportPointControlTypeDal does not accept falls back to None; see
        // ParseControlTypeText.
        var controlType = ParseControlTypeText(match.Groups[1].Value);
        // Everything between ': ' and the last ' [Conc=', so a solution name may itself contain
        // spaces or brackets.
        var solution = match.Groups[2].Value;
        // An unreadable concentration becomes NaN rather than null, so a matched text always
        // yields a concentration value.
        var concentration = ParseConcentration(match.Groups[3].Value);

        return new V10.Plot.ReportPointAdjustment.ListItemControlTypeEntity
        {
            ControlType = controlType,
            Solution = solution,
            Concentration = concentration,
        };
    }

    /// <summary>
    /// Converts the type word captured by ControlPattern into ReportPointControlTypeDal; any text
    /// the parse rejects becomes None.
    /// </summary>
    private static V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal ParseControlTypeText(string controlTypeText)
    {
        // Enum.TryParse without an ignoreCase argument is case-sensitive, so 'positivecontrol' is
        // rejected. It also accepts a numeric string such as '2', which \w+ can capture, and
        // returns that value even if no member has it.
        var isParsed = Enum.TryParse(controlTypeText, out V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal controlType);
        if (!isParsed)
        {
            return V10.Plot.ReportPointAdjustment.ReportPointControlTypeDal.None;
        }

        return controlType;
    }

    /// <summary>
    /// Reads the concentration text with either decimal separator: commas are first turned into
    /// dots, and the result is parsed with the invariant culture. '1,5' and '1.5' both give 1.5; an
    /// empty or non-numeric text gives NaN.
    /// </summary>
    private static float ParseConcentration(string concentrationText)
    {
        // Because every comma becomes a dot, text that uses both separators, such as '1,000.5',
        // turns into '1.000.5' and fails to parse. NumberStyles.Any still permits signs, exponents
        // and surrounding white space, so ' -2e-3 ' parses.
        var isParsed = float.TryParse(
            concentrationText.Replace(",", "."),
            NumberStyles.Any,
            CultureInfo.InvariantCulture,
            out var concentration
        );

        // NaN is returned instead of throwing, so one unreadable concentration does not stop the
        // whole conversion.
        if (!isParsed)
        {
            return float.NaN;
        }

        return concentration;
    }
}
