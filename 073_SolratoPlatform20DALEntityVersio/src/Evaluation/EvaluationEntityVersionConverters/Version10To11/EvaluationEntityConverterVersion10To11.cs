/*
 * Upgrades a version 10 evaluation entity graph to the version 11 shape with AutoMapper, using one
 * mapper per converter instance. That mapper is built from a configuration listing a type map for
 * each v10/v11 entity pair in the tree. The using directives bring in the v10 types under their
 * bare names. Each v11 type, and a few v10 types, get a v10 or v11 alias, so both sides can be
 * named in one file; the two DataLabelsEntity types are an example. The constructor builds and
 * validates the configuration, Convert hands the root to the mapper, and AutoMapper walks the
 * graph, choosing a type map for every nested object. Only a handful of rules deviate from by-name
 * copying: a false published-procedure flag on items, a fresh curve-analysis settings object on
 * plots, an enum translation for enum filter keys and a constructor call for curve groups.
 */
using System;
using AutoMapper;

using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ChartSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveFilter;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationExport;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.EvaluationTemplate;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerAssignment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.MarkerDefinitions;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.ReportPointDefinition;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.SolventCorrection;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.RemoveRanges;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.BlankSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.FitModels;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Parameters;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.ResultTable;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.RankingCutOff;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.ReportPointAdjustment;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurvePointSource;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Sensorgram.CurveSubtraction;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurveAnalysis;

using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;

using v10EvaluationEntityRoot = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationEntityRoot;
using v10ColumnsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.Table.ColumnsEntity;
using v10VariableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.VariableEntity;
using v10KineticsDataLabelsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity;
using v10PlotDataLabelsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.Plot.DataLabelsEntity;

using v11EvaluationEntityRoot = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationEntityRoot;
using v11EvaluationEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationEntity;
using v11ItemEntityBase = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ItemEntityBase;
using v11BlankDefinitionTypeKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity;
using v11BlankSubtractionSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.BlankSubtraction.BlankSubtractionSettingsEntity;
using v11ChartCaptionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings.ChartCaptionEntity;
using v11ChartSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings.ChartSettingsEntity;
using v11ColorByChoiceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ChartSettings.ColorByChoiceEntity;
using v11CurveFilterEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterEntity;
using v11CurveFilterSectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionEntity;
using v11CurveFilterSectionItemConcentrationsKeyValueEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity;
using v11CurveFilterSectionItemEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEntity;
using v11CurveFilterSectionItemKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemKeyEntity;
using v11CurveFilterSectionItemConcentrationsKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity;
using v11CurveFilterSectionItemFloatKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity;
using v11CurveFilterSectionItemIntegerKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity;
using v11CurveFilterSectionItemStringKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity;
using v11CurveFilterSectionItemEnumKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity;
using v11CurveGroupEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.CurveGroupEntity;
using v11GroupingChoiceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.GroupingChoiceEntity;
using v11GroupingEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.GroupingEntity;
using v11InjectionGroupingChoiceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.InjectionGroupingChoiceEntity;
using v11ThumbnailAxisSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailAxisSettingsEntity;
using v11ThumbnailLogAxisSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity;
using v11ThumbnailSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.ThumbnailSettingsEntity;
using v11UserDefinedVariableGroupingChoiceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity;
using v11InjectionTypeAndIndexAndSubIndexEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity;
using v11InjectionTypeAndIndexEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection.InjectionTypeAndIndexEntity;
using v11VariableAndResponseInjectionsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveInjection.VariableAndResponseInjectionsEntity;
using v11EvaluationExportBaseEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportBaseEntity;
using v11EvaluationExportEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEntity;
using v11EvaluationExportEvaluationItemBaseEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity;
using v11EvaluationExportKineticsAffinityEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity;
using v11EvaluationExportPlotEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPlotEntity;
using v11EvaluationExportPropertiesEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportPropertiesEntity;
using v11EvaluationExportReportPointTableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportReportPointTableEntity;
using v11EvaluationExportSensorgramEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSensorgramEntity;
using v11EvaluationExportSettingsGroupSelectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity;
using v11EvaluationExportSolventCorrectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity;
using v11EvaluationTemplateMessageEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.EvaluationTemplate.EvaluationTemplateMessageEntity;
using v11MarkerAssignmentEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentEntity;
using v11MarkerAssignmentsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerAssignment.MarkerAssignmentsEntity;
using v11MarkerDefinitionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionEntity;
using v11MarkerDefinitionsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.MarkerDefinitions.MarkerDefinitionsEntity;
using v11ReportPointDefinitionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.ReportPointDefinition.ReportPointDefinitionEntity;
using v11SensorgramChartEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartEntity;
using v11SensorgramChartSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.SensorgramChartSettingsEntity;
using v11AlignmentDetailEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentDetailEntity;
using v11AlignmentEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentEntity;
using v11AlignmentsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.AlignmentsEntity;
using v11InjectionDetailEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.InjectionDetailEntity;
using v11ReportPointDetailEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointDetailEntity;
using v11ReportPointKeyEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.Alignments.ReportPointKeyEntity;
using v11ShowReportPointChoiceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity;
using v11ShowReportPointChoicesEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity;
using v11SolventCorrectionCurveEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionCurveEntity;
using v11SolventCorrectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.SolventCorrection.SolventCorrectionEntity;
using v11ColumnsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.ColumnsEntity;
using v11SortOrderEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.SortOrderEntity;
using v11CurveSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.CurveSourceEntity;
using v11GeneralVariableSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.GeneralVariableSourceEntity;
using v11InjectVariableSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.InjectVariableSourceEntity;
using v11ReportPointSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.ReportPointSourceEntity;
using v11UserDefinedVariableSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Table.UserDefinedVariableSourceEntity;
using v11ColumnDescriptionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.ColumnDescriptionEntity;
using v11EditedConcentrationUnitEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.EditedConcentrationUnitEntity;
using v11EditedStepEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.EditedStepEntity;
using v11EvaluationPropertiesChipSpotEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.EvaluationPropertiesChipSpotEntity;
using v11InjectionDataEditEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.InjectionDataEditEntity;
using v11InjectionEditEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.InjectionEditEntity;
using v11StepEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.StepEntity;
using v11VariableEditEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.VariableEditEntity;
using v11UserDefinedVariableColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.VariableEdit.UserDefinedVariableColumnEntity;
using v11RemoveRangesCurveSetEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveSetEntity;
using v11ChartRangesEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges.ChartRangesEntity;
using v11RangeEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges.RangeEntity;
using v11RemoveRangesCurveEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.RemoveRanges.RemoveRangesCurveEntity;
using v11FlowCellTypeDal = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums.FlowCellTypeDal;
using v11ControlTypeDal = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums.ControlTypeDal;
using v11SensorgramTypeDal = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums.SensorgramTypeDal;
using v11StepPurposeTypeDal = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.Enums.StepPurposeTypeDal;
using v11KineticsAffinityBlankSubtractionSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity;
using v11FitEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels.FitEntity;
using v11FitResultsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels.FitResultsEntity;
using v11FitSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels.FitSettingsEntity;
using v11MissingParametersEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.FitModels.MissingParametersEntity;
using v11FittedParameterItemEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.FittedParameterItemEntity;
using v11ParameterFitOptionsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.ParameterFitOptionsEntity;
using v11ReportParameterCollectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.ReportParameterCollectionEntity;
using v11ReportParameterItemEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.ReportParameterItemEntity;
using v11TemplateParameterCollectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.TemplateParameterCollectionEntity;
using v11TemplateParameterItemEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.TemplateParameterItemEntity;
using v11ParameterEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.ParameterEntity;
using v11ParameterIdentifierEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Parameters.ParameterIdentifierEntity;
using v11ResultTableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.ResultTableEntity;
using v11ResultColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.ResultColumnEntity;
using v11GeneralResultColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.GeneralResultColumnEntity;
using v11InjectResultColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.InjectResultColumnEntity;
using v11ParameterDefinitionColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.ParameterDefinitionColumnEntity;
using v11QualityResultColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.QualityResultColumnEntity;
using v11UserDefinedVariableResultColumnEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.UserDefinedVariableResultColumnEntity;
using v11ResultTableTemplate = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.ResultTableTemplate;
using v11SortEntryEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.ResultTable.SortEntryEntity;
using v11AffinityRangeAllSeriesSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.AffinityRangeAllSeriesSettingsEntity;
using v11AffinityRangeEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.AffinityRangeEntity;
using v11ConstantRmaxEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.ConstantRmaxEntity;
using v11KinCurveEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.KinCurveEntity;
using v11KineticsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.KineticsEntity;
using v11KineticsDataLabelsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.DataLabelsEntity;
using v11KineticsGuiStateEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.KineticsGuiStateEntity;
using v11KineticsThumbnailSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.KineticsThumbnailSettingsEntity;
using v11OnOffRateEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.OnOffRateEntity;
using v11SampleCurveCollectionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.SampleCurveCollectionEntity;
using v11SeriesEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.KineticsAffinity.Settings.SeriesEntity;
using v11AxisSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.AxisSettingsEntity;
using v11AxisSettingEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.AxisSettingEntity;
using v11BoundariesEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.BoundariesEntity;
using v11BoundaryEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.BoundaryEntity;
using v11InjectMetadataVariableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.InjectMetadataVariableEntity;
using v11PlotEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.PlotEntity;
using v11RightAxisSettingsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.RightAxisSettingsEntity;
using v11PlotGuiStateEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.PlotGuiStateEntity;
using v11VariableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.VariableEntity;
using v11PlotDataLabelsEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.DataLabelsEntity;
using v11BoundaryValuesSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource.BoundaryValuesSourceEntity;
using v11CurrentXValueSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource.CurrentXValueSourceEntity;
using v11FormulaPointSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.CurvePointSource.FormulaPointSourceEntity;
using v11RankingEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.RankingCutOff.RankingEntity;
using v11AdjustedModelBaseEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.AdjustedModelBaseEntity;
using v11AdjustmentForControlEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlEntity;
using v11AdjustmentForControlTableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableEntity;
using v11AdjustmentForControlTableRowEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.AdjustmentForControlTableRowEntity;
using v11BlankSubtractionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionEntity;
using v11BlankSubtractionTableEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableEntity;
using v11BlankSubtractionTableRowEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.BlankSubtractionTableRowEntity;
using v11ListItemControlTypeEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.ListItemControlTypeEntity;
using v11ReportPointAdjustmentEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment.ReportPointAdjustmentEntity;
using v11ChartTabEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.ChartTabEntity;
using v11SensorgramEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.SensorgramEntity;
using v11SensorgramGuiStateEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.SensorgramGuiStateEntity;
using v11SubtractedCurvesPointSourceEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurvePointSource.SubtractedCurvesPointSourceEntity;
using v11CurveSubtractionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurveSubtraction.CurveSubtractionEntity;
using v11CycleSubtractionEntity = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Sensorgram.CurveSubtraction.CycleSubtractionEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version10To11
{
    /// <summary>
    /// Each construction registers, validates and compiles the full set of type maps. Building one
    /// converter and calling Convert on it repeatedly therefore avoids repeating that cost for
    /// every root.
    /// </summary>
    public class EvaluationEntityConverterVersion10To11
    {
        /// <summary>
        /// Assigned once in the constructor, from a configuration that has already passed
        /// validation, and only read afterwards. Convert depends on it holding every type map
        /// registered in Converter.
        /// </summary>
        private readonly IMapper _mapper;

        /// <summary>
        /// The steps must run in this order: register the maps, assert they are complete, then
        /// create the mapper. If the assertion throws, construction fails and no half-configured
        /// converter is ever returned.
        /// </summary>
        public EvaluationEntityConverterVersion10To11()
        {
            // The static Converter method is handed to AutoMapper as the configuration delegate,
            // and AutoMapper runs it here to collect every CreateMap call before anything is
            // mapped.
            MapperConfiguration mapperConfiguration = new MapperConfiguration(Converter);

            // AssertConfigurationIsValid throws if any v11 destination member has no same-named
            // source member, no explicit rule, or a type without a usable map. A member added to a
            // v11 entity with no matching source or rule therefore makes the constructor throw. It
            // does not silently stay at its default during conversion.
            mapperConfiguration.AssertConfigurationIsValid();

            // Creating the mapper compiles the validated configuration into the object that
            // Convert later uses for every root.
            _mapper = mapperConfiguration.CreateMapper();
        }

        /// <summary>
        /// Registers every v10-to-v11 pair reachable from the root. The order of the CreateMap
        /// calls does not matter, because Include references to derived maps declared further down
        /// are resolved when the configuration is built. What matters is completeness: a nested
        /// type that differs between versions and has no map makes validation fail in the
        /// constructor.
        /// </summary>
        private static void Converter(IMapperConfigurationExpression cfg)
        {
            // With this set, a null list or array on the v10 side stays null in the v11 result
            // instead of being replaced by an empty collection. Code reading converted entities
            // must still allow for null collections.
            cfg.AllowNullCollections = true;
            // Null nested objects in the v10 graph remain null in the result. AutoMapper does not
            // create default v11 objects in their place.
            cfg.AllowNullDestinationValues = true;
            // Lets the same source/destination pair be registered more than once, merging the
            // declarations instead of rejecting the second one. The range, chart-range and
            // report-point-adjustment pairs are each registered twice further down, so building
            // the configuration relies on this flag.
            cfg.Advanced.AllowAdditiveTypeMapCreation = true;

            // Entry map used by Convert. Members are matched by name, and each nested object is
            // mapped through whichever pair below is registered for its runtime type.
            cfg.CreateMap<v10EvaluationEntityRoot, v11EvaluationEntityRoot>();
            // Base map for the four item kinds. Include makes AutoMapper pick the derived map from
            // the runtime type when a member is declared as the base type. The derived maps also
            // inherit this map's member rules, so every converted evaluation, kinetics, plot and
            // sensorgram item gets IsGxPPublishedProcedure set to false, whatever the v10 object
            // held. For example, a v10 PlotEntity stored in a base-typed member comes out as a
            // v11PlotEntity with that flag false.
            cfg.CreateMap<ItemEntityBase, v11ItemEntityBase>()
                .Include<EvaluationEntity, v11EvaluationEntity>()
                .Include<KineticsEntity, v11KineticsEntity>()
                .Include<PlotEntity, v11PlotEntity>()
                .Include<SensorgramEntity, v11SensorgramEntity>()
                .ForMember(dest => dest.IsGxPPublishedProcedure, opts => opts.MapFrom(src => false));

            // Plain by-name map. As one of the included item maps, it still receives the false
            // published-procedure flag from the base item map.
            cfg.CreateMap<EvaluationEntity, v11EvaluationEntity>();
            // Blank-subtraction settings and their definition keys copy member for member. A
            // member renamed or retyped in v11 would need a ForMember rule here to pass
            // validation.
            cfg.CreateMap<BlankDefinitionTypeKeyEntity, v11BlankDefinitionTypeKeyEntity>();
            cfg.CreateMap<BlankSubtractionSettingsEntity, v11BlankSubtractionSettingsEntity>();
            // Chart caption, chart settings and colour choice are copied by name. Any nested
            // objects they hold are mapped through their own pairs.
            cfg.CreateMap<ChartCaptionEntity, v11ChartCaptionEntity>();
            cfg.CreateMap<ChartSettingsEntity, v11ChartSettingsEntity>();
            cfg.CreateMap<ColorByChoiceEntity, v11ColorByChoiceEntity>();
            // The curve filter types are registered as a group. Each differs in type between
            // versions, so leaving any of them out makes validation fail for whichever entity
            // contains it.
            cfg.CreateMap<CurveFilterEntity, v11CurveFilterEntity>();
            cfg.CreateMap<CurveFilterSectionEntity, v11CurveFilterSectionEntity>();
            // The concentrations key-value pair is mapped separately from the concentrations key
            // entity, since both appear in the curve filter graph as distinct types.
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyValueEntity, v11CurveFilterSectionItemConcentrationsKeyValueEntity>();
            cfg.CreateMap<CurveFilterSectionItemEntity, v11CurveFilterSectionItemEntity>();
            // Polymorphic key map. A key held as the base key type is mapped with the derived pair
            // matching its runtime type: concentrations, float, integer, string or enum key. A
            // derived key type without an Include here would be mapped as the base type, producing
            // a base v11 key that lacks the derived members.
            cfg.CreateMap<CurveFilterSectionItemKeyEntity, v11CurveFilterSectionItemKeyEntity>()
                .Include<CurveFilterSectionItemConcentrationsKeyEntity, v11CurveFilterSectionItemConcentrationsKeyEntity>()
                .Include<CurveFilterSectionItemFloatKeyEntity, v11CurveFilterSectionItemFloatKeyEntity>()
                .Include<CurveFilterSectionItemIntegerKeyEntity, v11CurveFilterSectionItemIntegerKeyEntity>()
                .Include<CurveFilterSectionItemStringKeyEntity, v11CurveFilterSectionItemStringKeyEntity>()
                .Include<CurveFilterSectionItemEnumKeyEntity, v11CurveFilterSectionItemEnumKeyEntity>();

            // Each derived key needs its own CreateMap; the Include calls above only link the
            // existing derived maps to the base one.
            cfg.CreateMap<CurveFilterSectionItemConcentrationsKeyEntity, v11CurveFilterSectionItemConcentrationsKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemFloatKeyEntity, v11CurveFilterSectionItemFloatKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemIntegerKeyEntity, v11CurveFilterSectionItemIntegerKeyEntity>();
            cfg.CreateMap<CurveFilterSectionItemStringKeyEntity, v11CurveFilterSectionItemStringKeyEntity>();
            // The enum key value is handled as a plain Enum, so AutoMapper cannot assign it by
            // type. ConvertToTargetEnum selects the v11 enum matching the runtime v10 enum type. A
            // key whose value is any other enum type, or null, fails every type test there and
            // reaches the throw, which makes the whole Convert call fail.
            cfg.CreateMap<CurveFilterSectionItemEnumKeyEntity, v11CurveFilterSectionItemEnumKeyEntity>()
                .ForMember(dest => dest.Value, opts => opts.MapFrom(src => ConvertToTargetEnum(src.Value)));

            // ConstructUsing creates the v11 group through its two-argument constructor, passing
            // the source GroupKey and LongGroupKey. AutoMapper then fills any remaining same-named
            // members of the constructed object as usual.
            cfg.CreateMap<CurveGroupEntity, v11CurveGroupEntity>().ConstructUsing(src => new v11CurveGroupEntity(src.GroupKey, src.LongGroupKey));
            // Grouping choices form a three-level chain: base choice, injection choice,
            // user-defined variable choice. A base-typed choice holding a user-defined variable
            // choice is dispatched through both Include steps to the deepest map.
            cfg.CreateMap<GroupingChoiceEntity, v11GroupingChoiceEntity>()
                .Include<InjectionGroupingChoiceEntity, v11InjectionGroupingChoiceEntity>();
            // The grouping itself is copied by name; choices it holds are dispatched through the
            // chain above.
            cfg.CreateMap<GroupingEntity, v11GroupingEntity>();
            // Second level of the grouping chain. Its Include passes user-defined variable choices
            // on to their own map, which inherits the configuration of both levels above it.
            cfg.CreateMap<InjectionGroupingChoiceEntity, v11InjectionGroupingChoiceEntity>()
                .Include<UserDefinedVariableGroupingChoiceEntity, v11UserDefinedVariableGroupingChoiceEntity>();
            // Thumbnail axis, log-axis and thumbnail settings have no custom rules and carry over
            // unchanged member for member.
            cfg.CreateMap<ThumbnailAxisSettingsEntity, v11ThumbnailAxisSettingsEntity>();
            cfg.CreateMap<ThumbnailLogAxisSettingsEntity, v11ThumbnailLogAxisSettingsEntity>();
            cfg.CreateMap<ThumbnailSettingsEntity, v11ThumbnailSettingsEntity>();
            // Leaf of the grouping chain; it must exist for the Include on the injection choice
            // map to resolve.
            cfg.CreateMap<UserDefinedVariableGroupingChoiceEntity, v11UserDefinedVariableGroupingChoiceEntity>();

            // Injection identifiers and the variable/response injection pairing are copied by
            // name. Other maps that reference injections use these when their types differ between
            // versions.
            cfg.CreateMap<InjectionTypeAndIndexAndSubIndexEntity, v11InjectionTypeAndIndexAndSubIndexEntity>();
            cfg.CreateMap<InjectionTypeAndIndexEntity, v11InjectionTypeAndIndexEntity>();
            cfg.CreateMap<VariableAndResponseInjectionsEntity, v11VariableAndResponseInjectionsEntity>();
            // Export entries form a two-level hierarchy. This base map dispatches to the item
            // base, properties, report-point table and solvent correction exports. The item base
            // map then dispatches further to kinetics/affinity, plot and sensorgram exports.
            cfg.CreateMap<EvaluationExportBaseEntity, v11EvaluationExportBaseEntity>()
                .Include<EvaluationExportEvaluationItemBaseEntity, v11EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportPropertiesEntity, v11EvaluationExportPropertiesEntity>()
                .Include<EvaluationExportReportPointTableEntity, v11EvaluationExportReportPointTableEntity>()
                .Include<EvaluationExportSolventCorrectionEntity, v11EvaluationExportSolventCorrectionEntity>();
            // The export container is copied by name. Any entries typed as the export base are
            // routed through the includes above according to their runtime type.
            cfg.CreateMap<EvaluationExportEntity, v11EvaluationExportEntity>();
            // Second level of the export hierarchy. It inherits from the export base map and adds
            // the three item-specific export kinds.
            cfg.CreateMap<EvaluationExportEvaluationItemBaseEntity, v11EvaluationExportEvaluationItemBaseEntity>()
                .Include<EvaluationExportKineticsAffinityEntity, v11EvaluationExportKineticsAffinityEntity>()
                .Include<EvaluationExportPlotEntity, v11EvaluationExportPlotEntity>()
                .Include<EvaluationExportSensorgramEntity, v11EvaluationExportSensorgramEntity>();
            // Leaf export maps. Each is declared on its own so the Include lines resolve. Each
            // inherits whatever its base maps configure, which here is only by-name matching.
            cfg.CreateMap<EvaluationExportKineticsAffinityEntity, v11EvaluationExportKineticsAffinityEntity>();
            cfg.CreateMap<EvaluationExportPlotEntity, v11EvaluationExportPlotEntity>();
            cfg.CreateMap<EvaluationExportPropertiesEntity, v11EvaluationExportPropertiesEntity>();
            cfg.CreateMap<EvaluationExportReportPointTableEntity, v11EvaluationExportReportPointTableEntity>();
            cfg.CreateMap<EvaluationExportSensorgramEntity, v11EvaluationExportSensorgramEntity>();
            // Not part of the export hierarchy, so it is mapped only where a member declares this
            // exact type.
            cfg.CreateMap<EvaluationExportSettingsGroupSelectionEntity, v11EvaluationExportSettingsGroupSelectionEntity>();
            cfg.CreateMap<EvaluationExportSolventCorrectionEntity, v11EvaluationExportSolventCorrectionEntity>();

            // Template messages carry over unchanged by name.
            cfg.CreateMap<EvaluationTemplateMessageEntity, v11EvaluationTemplateMessageEntity>();

            // Marker assignments and definitions each have an item map and a collection map. The
            // collection maps rely on the item maps for their elements.
            cfg.CreateMap<MarkerAssignmentEntity, v11MarkerAssignmentEntity>();
            cfg.CreateMap<MarkerAssignmentsEntity, v11MarkerAssignmentsEntity>();
            cfg.CreateMap<MarkerDefinitionEntity, v11MarkerDefinitionEntity>();
            cfg.CreateMap<MarkerDefinitionsEntity, v11MarkerDefinitionsEntity>();

            // Report point definitions are copied by name with no custom rules.
            cfg.CreateMap<ReportPointDefinitionEntity, v11ReportPointDefinitionEntity>();

            // Sensorgram chart and its settings carry over by name. Nested alignment and
            // report-point choice objects use the maps that follow.
            cfg.CreateMap<SensorgramChartEntity, v11SensorgramChartEntity>();
            cfg.CreateMap<SensorgramChartSettingsEntity, v11SensorgramChartSettingsEntity>();

            // Alignment details are polymorphic. A detail held as the base type is mapped as an
            // injection detail or a report-point detail, according to its runtime type.
            cfg.CreateMap<AlignmentDetailEntity, v11AlignmentDetailEntity>()
                .Include<InjectionDetailEntity, v11InjectionDetailEntity>()
                .Include<ReportPointDetailEntity, v11ReportPointDetailEntity>();
            // Alignment and alignment collection maps copy by name. Their detail members are
            // dispatched through the include map above.
            cfg.CreateMap<AlignmentEntity, v11AlignmentEntity>();
            cfg.CreateMap<AlignmentsEntity, v11AlignmentsEntity>();
            cfg.CreateMap<InjectionDetailEntity, v11InjectionDetailEntity>();
            cfg.CreateMap<ReportPointDetailEntity, v11ReportPointDetailEntity>();
            // Report point keys are copied by name. Any alignment detail that references one
            // relies on this map when the key types differ between versions.
            cfg.CreateMap<ReportPointKeyEntity, v11ReportPointKeyEntity>();

            // Show-report-point choice and its collection carry over unchanged. The collection
            // uses the single-choice map for its elements.
            cfg.CreateMap<ShowReportPointChoiceEntity, v11ShowReportPointChoiceEntity>();
            cfg.CreateMap<ShowReportPointChoicesEntity, v11ShowReportPointChoicesEntity>();

            // Solvent correction and its curves are copied by name; the correction's curves use
            // the curve map.
            cfg.CreateMap<SolventCorrectionCurveEntity, v11SolventCorrectionCurveEntity>();
            cfg.CreateMap<SolventCorrectionEntity, v11SolventCorrectionEntity>();

            // Uses the v10 alias, because the bare name ColumnsEntity is not used for the table
            // columns type here.
            cfg.CreateMap<v10ColumnsEntity, v11ColumnsEntity>();
            cfg.CreateMap<SortOrderEntity, v11SortOrderEntity>();
            // Curve point sources share one base map with eight derived maps from three areas:
            // four table sources, three plot curve-point sources and the sensorgram
            // subtracted-curves source. A source held as the base type is mapped with the pair
            // matching its runtime type. The plot and sensorgram derived maps are declared further
            // down; they resolve because order is irrelevant.
            cfg.CreateMap<CurveSourceEntity, v11CurveSourceEntity>()
                .Include<GeneralVariableSourceEntity, v11GeneralVariableSourceEntity>()
                .Include<InjectVariableSourceEntity, v11InjectVariableSourceEntity>()
                .Include<ReportPointSourceEntity, v11ReportPointSourceEntity>()
                .Include<UserDefinedVariableSourceEntity, v11UserDefinedVariableSourceEntity>()
                .Include<BoundaryValuesSourceEntity, v11BoundaryValuesSourceEntity>()
                .Include<CurrentXValueSourceEntity, v11CurrentXValueSourceEntity>()
                .Include<FormulaPointSourceEntity, v11FormulaPointSourceEntity>()
                .Include<SubtractedCurvesPointSourceEntity, v11SubtractedCurvesPointSourceEntity>();

            // The four table-sourced curve sources. They inherit the base curve source map's
            // by-name rules and add none of their own.
            cfg.CreateMap<GeneralVariableSourceEntity, v11GeneralVariableSourceEntity>();
            cfg.CreateMap<InjectVariableSourceEntity, v11InjectVariableSourceEntity>();
            cfg.CreateMap<ReportPointSourceEntity, v11ReportPointSourceEntity>();
            cfg.CreateMap<UserDefinedVariableSourceEntity, v11UserDefinedVariableSourceEntity>();

            // Variable-edit types: column descriptions, edited units and steps, chip spot
            // properties, injection edits, steps, the edit container and user-defined variable
            // columns. All are copied by name.
            cfg.CreateMap<ColumnDescriptionEntity, v11ColumnDescriptionEntity>();
            cfg.CreateMap<EditedConcentrationUnitEntity, v11EditedConcentrationUnitEntity>();
            cfg.CreateMap<EditedStepEntity, v11EditedStepEntity>();
            cfg.CreateMap<EvaluationPropertiesChipSpotEntity, v11EvaluationPropertiesChipSpotEntity>();
            cfg.CreateMap<InjectionDataEditEntity, v11InjectionDataEditEntity>();
            cfg.CreateMap<InjectionEditEntity, v11InjectionEditEntity>();
            cfg.CreateMap<StepEntity, v11StepEntity>();
            cfg.CreateMap<VariableEditEntity, v11VariableEditEntity>();
            cfg.CreateMap<UserDefinedVariableColumnEntity, v11UserDefinedVariableColumnEntity>();

            // Remove-ranges entities copy by name. The range and chart-range pairs are registered
            // again in the kinetics settings block, and the two registrations are merged.
            cfg.CreateMap<RemoveRangesCurveSetEntity, v11RemoveRangesCurveSetEntity>();
            cfg.CreateMap<ChartRangesEntity, v11ChartRangesEntity>();
            cfg.CreateMap<RangeEntity, v11RangeEntity>();
            cfg.CreateMap<RemoveRangesCurveEntity, v11RemoveRangesCurveEntity>();

            // Kinetics/affinity blank subtraction settings are kept apart from the common
            // blank-subtraction settings mapped earlier, since they are distinct types in both
            // versions.
            cfg.CreateMap<KineticsAffinityBlankSubtractionSettingsEntity, v11KineticsAffinityBlankSubtractionSettingsEntity>();
            // Fit models: the fit, its results, its settings and the missing-parameters record are
            // copied by name with no custom rules.
            cfg.CreateMap<FitEntity, v11FitEntity>();
            cfg.CreateMap<FitResultsEntity, v11FitResultsEntity>();
            cfg.CreateMap<FitSettingsEntity, v11FitSettingsEntity>();
            cfg.CreateMap<MissingParametersEntity, v11MissingParametersEntity>();

            // Parameter types for fitted, reported and template parameters, including their
            // collections, fit options and identifiers. Collections rely on the item maps for
            // their elements.
            cfg.CreateMap<FittedParameterItemEntity, v11FittedParameterItemEntity>();
            cfg.CreateMap<ParameterFitOptionsEntity, v11ParameterFitOptionsEntity>();
            cfg.CreateMap<ReportParameterCollectionEntity, v11ReportParameterCollectionEntity>();
            cfg.CreateMap<ReportParameterItemEntity, v11ReportParameterItemEntity>();
            cfg.CreateMap<TemplateParameterCollectionEntity, v11TemplateParameterCollectionEntity>();
            cfg.CreateMap<TemplateParameterItemEntity, v11TemplateParameterItemEntity>();
            cfg.CreateMap<ParameterEntity, v11ParameterEntity>();
            cfg.CreateMap<ParameterIdentifierEntity, v11ParameterIdentifierEntity>();

            // The result table is copied by name; its columns are dispatched through the
            // polymorphic column map below.
            cfg.CreateMap<ResultTableEntity, v11ResultTableEntity>();
            // Result columns are polymorphic. A column held as the base type is mapped as a
            // general, inject, parameter definition, quality or user-defined variable column,
            // according to its runtime type.
            cfg.CreateMap<ResultColumnEntity, v11ResultColumnEntity>()
                .Include<GeneralResultColumnEntity, v11GeneralResultColumnEntity>()
                .Include<InjectResultColumnEntity, v11InjectResultColumnEntity>()
                .Include<ParameterDefinitionColumnEntity, v11ParameterDefinitionColumnEntity>()
                .Include<QualityResultColumnEntity, v11QualityResultColumnEntity>()
                .Include<UserDefinedVariableResultColumnEntity, v11UserDefinedVariableResultColumnEntity>();
            // Leaf column maps. Each must exist for the Include lines above to resolve, and each
            // inherits the base column map's configuration.
            cfg.CreateMap<GeneralResultColumnEntity, v11GeneralResultColumnEntity>();
            cfg.CreateMap<InjectResultColumnEntity, v11InjectResultColumnEntity>();
            cfg.CreateMap<ParameterDefinitionColumnEntity, v11ParameterDefinitionColumnEntity>();
            cfg.CreateMap<QualityResultColumnEntity, v11QualityResultColumnEntity>();
            cfg.CreateMap<UserDefinedVariableResultColumnEntity, v11UserDefinedVariableResultColumnEntity>();
            // Result table template and sort entries are copied by name.
            cfg.CreateMap<ResultTableTemplate, v11ResultTableTemplate>();
            cfg.CreateMap<SortEntryEntity, v11SortEntryEntity>();

            // Affinity range settings, constant Rmax, kinetic curves and on/off rates carry over
            // unchanged member for member.
            cfg.CreateMap<AffinityRangeAllSeriesSettingsEntity, v11AffinityRangeAllSeriesSettingsEntity>();
            cfg.CreateMap<AffinityRangeEntity, v11AffinityRangeEntity>();
            cfg.CreateMap<ConstantRmaxEntity, v11ConstantRmaxEntity>();
            cfg.CreateMap<KinCurveEntity, v11KinCurveEntity>();
            // Also one of the included item maps, so each converted kinetics item inherits
            // IsGxPPublishedProcedure set to false from the base item map.
            cfg.CreateMap<KineticsEntity, v11KineticsEntity>();
            // Kinetics data labels use aliases on both sides, because a different DataLabelsEntity
            // exists in the plot namespace; the bare name would be ambiguous.
            cfg.CreateMap<v10KineticsDataLabelsEntity, v11KineticsDataLabelsEntity>();
            cfg.CreateMap<KineticsGuiStateEntity, v11KineticsGuiStateEntity>();
            cfg.CreateMap<KineticsThumbnailSettingsEntity, v11KineticsThumbnailSettingsEntity>();
            cfg.CreateMap<OnOffRateEntity, v11OnOffRateEntity>();

            // Second registration of the range and chart-range pairs. With additive map creation
            // these merge with the earlier declarations and add no rules of their own.
            cfg.CreateMap<RangeEntity, v11RangeEntity>();
            cfg.CreateMap<ChartRangesEntity, v11ChartRangesEntity>();
            // Sample curve collections and series are copied by name. Any curves they hold use the
            // kinetics curve map.
            cfg.CreateMap<SampleCurveCollectionEntity, v11SampleCurveCollectionEntity>();
            cfg.CreateMap<SeriesEntity, v11SeriesEntity>();

            // Plot axis settings, single axis settings, boundaries and inject metadata variables
            // are copied by name.
            cfg.CreateMap<AxisSettingsEntity, v11AxisSettingsEntity>();
            cfg.CreateMap<AxisSettingEntity, v11AxisSettingEntity>();
            cfg.CreateMap<BoundariesEntity, v11BoundariesEntity>();
            cfg.CreateMap<BoundaryEntity, v11BoundaryEntity>();
            cfg.CreateMap<InjectMetadataVariableEntity, v11InjectMetadataVariableEntity>();

            // Plot items also inherit the false published-procedure flag from the base item map.
            // In addition, every converted plot gets a newly created, default
            // CurveAnalysisSettingsEntity, regardless of the source. That type is imported only
            // from the version 11 namespace. If the v10 plot has no member of that name, this
            // explicit rule is what lets validation pass.
            cfg.CreateMap<PlotEntity, v11PlotEntity>()
                .ForMember(dest => dest.CurveAnalysisSettings, opts => opts.MapFrom(src => new CurveAnalysisSettingsEntity()));

            // Right axis settings and plot GUI state carry over by name with no custom rules.
            cfg.CreateMap<RightAxisSettingsEntity, v11RightAxisSettingsEntity>();
            cfg.CreateMap<PlotGuiStateEntity, v11PlotGuiStateEntity>();
            // Plot variables and plot data labels are mapped through aliases. The kinetics
            // DataLabelsEntity shares the bare name, and the VariableEntity name is aliased on
            // both sides as well.
            cfg.CreateMap<v10VariableEntity, v11VariableEntity>();
            cfg.CreateMap<v10PlotDataLabelsEntity, v11PlotDataLabelsEntity>();
            // The three plot curve-point sources complete part of the polymorphic curve source
            // map. They must exist for its Include lines to resolve.
            cfg.CreateMap<BoundaryValuesSourceEntity, v11BoundaryValuesSourceEntity>();
            cfg.CreateMap<CurrentXValueSourceEntity, v11CurrentXValueSourceEntity>();
            cfg.CreateMap<FormulaPointSourceEntity, v11FormulaPointSourceEntity>();

            // Ranking cut-off settings are copied by name.
            cfg.CreateMap<RankingEntity, v11RankingEntity>();
            // Report point adjustment: model base, control adjustment, blank subtraction, their
            // tables and rows, list-item control types and the adjustment itself. Tables use the
            // row maps for their elements.
            cfg.CreateMap<AdjustedModelBaseEntity, v11AdjustedModelBaseEntity>();
            cfg.CreateMap<AdjustmentForControlEntity, v11AdjustmentForControlEntity>();
            cfg.CreateMap<AdjustmentForControlTableEntity, v11AdjustmentForControlTableEntity>();
            cfg.CreateMap<AdjustmentForControlTableRowEntity, v11AdjustmentForControlTableRowEntity>();
            cfg.CreateMap<BlankSubtractionEntity, v11BlankSubtractionEntity>();
            cfg.CreateMap<BlankSubtractionTableEntity, v11BlankSubtractionTableEntity>();
            cfg.CreateMap<BlankSubtractionTableRowEntity, v11BlankSubtractionTableRowEntity>();
            cfg.CreateMap<ListItemControlTypeEntity, v11ListItemControlTypeEntity>();
            // The adjustment pair appears here and again on the next line. Additive map creation
            // merges the two identical declarations instead of throwing.
            cfg.CreateMap<ReportPointAdjustmentEntity, v11ReportPointAdjustmentEntity>();

            cfg.CreateMap<ReportPointAdjustmentEntity, v11ReportPointAdjustmentEntity>();
            // Sensorgram chart tabs are copied by name.
            cfg.CreateMap<ChartTabEntity, v11ChartTabEntity>();
            // Last of the included item maps, so converted sensorgram items also get
            // IsGxPPublishedProcedure set to false.
            cfg.CreateMap<SensorgramEntity, v11SensorgramEntity>();
            // Sensorgram GUI state carries over unchanged.
            cfg.CreateMap<SensorgramGuiStateEntity, v11SensorgramGuiStateEntity>();
            // Final derived curve source. Without this map, the Include on the base curve source
            // map would have nothing to resolve to, and validation would fail.
            cfg.CreateMap<SubtractedCurvesPointSourceEntity, v11SubtractedCurvesPointSourceEntity>();
            // Curve and cycle subtraction settings are copied by name with no custom rules.
            cfg.CreateMap<CurveSubtractionEntity, v11CurveSubtractionEntity>();
            cfg.CreateMap<CycleSubtractionEntity, v11CycleSubtractionEntity>();
        }

        /// <summary>
        /// Public entry point. It takes a v10 root and returns a newly mapped v11 root built by the
        /// mapper created in the constructor.
        /// </summary>
        public v11EvaluationEntityRoot Convert(v10EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // Delegates to the private mapping method, which holds the single Map call.
            return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
        }

        /// <summary>
        /// Maps the whole graph in one call. AutoMapper starts from the root pair and recurses into
        /// nested objects, collections and polymorphic members using the registered maps.
        /// </summary>
        private v11EvaluationEntityRoot MapEvalEntityRootSourceToTarget(v10EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
        {
            // With null destination values allowed, a null root yields null. Any failure inside a
            // custom rule, such as an unsupported enum key, aborts the whole conversion; there is
            // no partial result.
            return _mapper.Map<v11EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
        }

        #region Map

        /// <summary>
        /// Translates an enum filter key value to its v11 counterpart. It tests the runtime type
        /// against the four supported v10 enums, and returns the helper's result for the matching
        /// v11 enum type, boxed as Enum. The four types are distinct, so at most one test can match
        /// and the order of the checks does not affect the outcome.
        /// </summary>
        private static Enum ConvertToTargetEnum(Enum src)
        {
            // The is test is false for null, so a null value falls through all four checks to the
            // throw.
            if (src is FlowCellTypeDal)
            {
                // For example, a FlowCellTypeDal value is passed to MapByNameFast with
                // v11FlowCellTypeDal as the target type argument. The v11 value it returns becomes
                // the destination key value.
                return EnumConverter.MapByNameFast<v11FlowCellTypeDal>((FlowCellTypeDal)src);
            }

            // Control type values follow the same pattern, targeting v11ControlTypeDal.
            if (src is ControlTypeDal)
            {
                return EnumConverter.MapByNameFast<v11ControlTypeDal>((ControlTypeDal)src);
            }

            // Sensorgram type values are translated to v11SensorgramTypeDal.
            if (src is SensorgramTypeDal)
            {
                return EnumConverter.MapByNameFast<v11SensorgramTypeDal>((SensorgramTypeDal)src);
            }

            // Step purpose values are translated to v11StepPurposeTypeDal, the last supported
            // type.
            if (src is StepPurposeTypeDal)
            {
                return EnumConverter.MapByNameFast<v11StepPurposeTypeDal>((StepPurposeTypeDal)src);
            }

            // Reached for null or any enum type other than the four above. The exception names src
            // as the parameter and propagates out of the mapping, failing Convert for the whole
            // root.
            throw new ArgumentException("not supported enum", "src");
        }
        #endregion
    }
}
