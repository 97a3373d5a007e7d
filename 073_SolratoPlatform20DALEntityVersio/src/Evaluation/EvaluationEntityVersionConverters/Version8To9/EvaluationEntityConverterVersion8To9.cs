/*
 * Upgrades a stored evaluation object graph from its version 8 entity types to the matching
 * version 9 types with AutoMapper. The constructor registers one map per v8/v9 type pair, adds
 * Include chains so that members typed as a base class still produce the right derived v9 type,
 * validates the configuration and keeps the resulting mapper. Convert hands the v8 root to that
 * mapper, which walks the whole graph. Along the way three hooks change the data: curve filters
 * and curve groupings get extra mix entries inserted after mapping, enum-keyed filter items have
 * their enum values translated to v9 enum types, and each evaluation's
 * ApplyReportToolSettingsAsMethod is set to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

using EnumConverter = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.EnumConverter;
using DalEvalCommon = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon;
using DalEvalCommonV8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon;
using DalEvalKin = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.KineticsAffinity;
using DalEvalKinv8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.KineticsAffinity;
using DalEvalPlot = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Plot;
using DalEvalPlotV8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Plot;
using DalEvalSenso = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.Sensorgram;
using DalEvalSensoV8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.Sensorgram;
using DalEval = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity;
using DalEvalV8 = Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Conversion.Evaluation.EvaluationEntityVersionConverters.Version8To9
{
  /// <summary>
  /// Converts v8 evaluation roots to v9; one instance builds its mapper once in the constructor and
  /// reuses it for every Convert call.
  /// </summary>
  public class EvaluationEntityConverterVersion8To9
  {
    /// <summary>
    /// Mapper built from the configuration below; assigned only in the constructor and used only by
    /// MapEvalEntityRootSourceToTarget.
    /// </summary>
    private readonly IMapper _mapper;

    /// <summary>
    /// Registers every v8-to-v9 type pair and validates the result, so an incomplete configuration
    /// fails here rather than part way through a conversion.
    /// </summary>
    public EvaluationEntityConverterVersion8To9()
    {
      // Pairs without extra options are mapped member by member, matching destination members to
      // source members of the same name; nested entities use the other maps registered here.
      var configuration = new MapperConfiguration(cfg =>
      {
        // A null source collection becomes a null destination collection instead of an empty one,
        // so the v9 graph keeps the same null and empty distinction as the v8 data.
        cfg.AllowNullCollections = true;
        // A null source member maps to null rather than to a newly constructed destination object.
        cfg.AllowNullDestinationValues = true;
        cfg.Advanced.AllowAdditiveTypeMapCreation = true;

        #region EvalEntityRootRootEntity

        // The root map has no custom members; its children are converted through the maps
        // registered after it.
        cfg.CreateMap<DalEvalV8.EvaluationEntityRoot, DalEval.EvaluationEntityRoot>();

        #endregion EvalEntityRootRootEntity

        #region EvaluationCommon

        // Base map for items with four derived pairs: when a member typed as ItemEntityBase holds,
        // for example, a v8 PlotEntity, the mapper creates a v9 PlotEntity instead of a bare base
        // instance. Each included pair also needs its own CreateMap, registered further down.
        cfg.CreateMap<DalEvalCommonV8.ItemEntityBase, DalEvalCommon.ItemEntityBase>()
          .Include<DalEvalV8.EvaluationEntity, DalEval.EvaluationEntity>()
          .Include<DalEvalKinv8.Settings.KineticsEntity, DalEvalKin.Settings.KineticsEntity>()
          .Include<DalEvalPlotV8.PlotEntity, DalEvalPlot.PlotEntity>()
          .Include<DalEvalSensoV8.SensorgramEntity, DalEvalSenso.SensorgramEntity>();

        #region EvaluationVs

        // Every converted evaluation gets ApplyReportToolSettingsAsMethod set to false, whatever
        // the v8 object holds; the explicit mapping also gives this destination member a source
        // for the validation at the end of the constructor.
        cfg.CreateMap<DalEvalV8.EvaluationEntity, DalEval.EvaluationEntity>().ForMember(
          dest => dest.ApplyReportToolSettingsAsMethod,
          opts => { opts.MapFrom(src => false); }
        );

        #endregion EvaluationVs

        #region EvalEntity.EvaluationCommon

        // Blank subtraction settings and their key type map purely by member name.
        cfg.CreateMap<DalEvalCommonV8.BlankSubtraction.BlankDefinitionTypeKeyEntity,
          DalEvalCommon.BlankSubtraction.BlankDefinitionTypeKeyEntity>();
        cfg.CreateMap<DalEvalCommonV8.BlankSubtraction.BlankSubtractionSettingsEntity,
          DalEvalCommon.BlankSubtraction.BlankSubtractionSettingsEntity>();

        // Chart settings types map by name with no custom members.
        cfg.CreateMap<DalEvalCommonV8.ChartSettings.ChartCaptionEntity, DalEvalCommon.ChartSettings.ChartCaptionEntity>();
        cfg.CreateMap<DalEvalCommonV8.ChartSettings.ChartSettingsEntity, DalEvalCommon.ChartSettings.ChartSettingsEntity>();
        cfg.CreateMap<DalEvalCommonV8.ChartSettings.ColorByChoiceEntity, DalEvalCommon.ChartSettings.ColorByChoiceEntity>();

        // The AfterMap hook runs once all members, including the FilterSectionEntities list, have
        // been mapped, so the helper works on v9 section objects.
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterEntity, DalEvalCommon.CurveFilter.CurveFilterEntity>()
          .AfterMap((DalEvalCommonV8.CurveFilter.CurveFilterEntity source,
              DalEvalCommon.CurveFilter.CurveFilterEntity target) =>
            {
              // Inserts mix solution and mix fraction sections next to each injection's filter
              // sections; see AddMissingMixFilterSections.
              AddMissingMixFilterSections(target);
            }
          );
        // Section, section item and concentration key-value pairs of the curve filter map by name.
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyValueEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionItemEntity>();
        // Base key map with five derived key types, so a collection typed to the base key keeps
        // each item's concrete key type in v9. The derived maps are the five registrations that
        // follow.
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemKeyEntity>()
          .Include<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>()
          .Include<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>()
          .Include<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>()
          .Include<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemStringKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>()
          .Include<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>();
        // Derived key maps referenced by the Include chain above; without them the Include targets
        // would have no map.
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionItemConcentrationsKeyEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemFloatKeyEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionItemFloatKeyEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemIntegerKeyEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionItemIntegerKeyEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemStringKeyEntity,
          DalEvalCommon.CurveFilter.CurveFilterSectionItemStringKeyEntity>();
        // Enum keys need special handling because v8 and v9 use different enum types: Value is
        // routed through ConvertToTargetEnum, while all other members map by name.
        cfg.CreateMap<DalEvalCommonV8.CurveFilter.CurveFilterSectionItemEnumKeyEntity,
            DalEvalCommon.CurveFilter.CurveFilterSectionItemEnumKeyEntity>()
          .ForMember(dest => dest.Value,
            opts => { opts.MapFrom(src => ConvertToTargetEnum(src.Value)); }
          );

        // The v9 group is built through its two-argument constructor, passing the v8 GroupKey and
        // LongGroupKey; remaining members are then mapped by name onto that instance.
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.CurveGroupEntity, DalEvalCommon.CurveGrouping.CurveGroupEntity>().ConstructUsing(src => new DalEvalCommon.CurveGrouping.CurveGroupEntity(src.GroupKey, src.LongGroupKey));
        // A GroupingChoiceEntity slot that holds an injection choice maps to the v9 injection
        // choice; the deeper user-defined subclass is handled by the chained Include below.
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.GroupingChoiceEntity,
            DalEvalCommon.CurveGrouping.GroupingChoiceEntity>()
          .Include<DalEvalCommonV8.CurveGrouping.InjectionGroupingChoiceEntity,
            DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity>();
        // After the grouping and its GroupingChoices list are mapped, mix grouping choices are
        // inserted into the v9 list.
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.GroupingEntity, DalEvalCommon.CurveGrouping.GroupingEntity>()
          .AfterMap((DalEvalCommonV8.CurveGrouping.GroupingEntity src,
            DalEvalCommon.CurveGrouping.GroupingEntity target) =>
            {
              // See AddMissingMixGroupingSections for where the new choices land.
              AddMissingMixGroupingSections(target);
            }
          );
        // Second step of the chain: an injection choice that is really a user-defined variable
        // choice maps to the v9 user-defined type, even when reached through the
        // GroupingChoiceEntity base.
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.InjectionGroupingChoiceEntity,
            DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
          .Include<DalEvalCommonV8.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
            DalEvalCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();
        // Thumbnail axis and display settings for groupings map by name.
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.ThumbnailAxisSettingsEntity,
          DalEvalCommon.CurveGrouping.ThumbnailAxisSettingsEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.ThumbnailLogAxisSettingsEntity,
          DalEvalCommon.CurveGrouping.ThumbnailLogAxisSettingsEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.ThumbnailSettingsEntity,
          DalEvalCommon.CurveGrouping.ThumbnailSettingsEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveGrouping.UserDefinedVariableGroupingChoiceEntity,
          DalEvalCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity>();

        // Injection identifiers map by name; the v9 InjectionTypeAndIndexEntity is the key type
        // later compared by InjectComparer.
        cfg.CreateMap<DalEvalCommonV8.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity,
          DalEvalCommon.CurveInjection.InjectionTypeAndIndexAndSubIndexEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveInjection.InjectionTypeAndIndexEntity,
          DalEvalCommon.CurveInjection.InjectionTypeAndIndexEntity>();
        cfg.CreateMap<DalEvalCommonV8.CurveInjection.VariableAndResponseInjectionsEntity,
          DalEvalCommon.CurveInjection.VariableAndResponseInjectionsEntity>();

        // Export entities form a two-level hierarchy: this base includes four derived types, one
        // of which, EvaluationExportEvaluationItemBaseEntity, includes three more below.
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportBaseEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportBaseEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportPropertiesEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportPropertiesEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportReportPointTableEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportReportPointTableEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportSolventCorrectionEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();
        // Top-level export entity; its members are converted through the export maps in this
        // block.
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportEntity>();
        // Second level of the export hierarchy, covering the kinetics/affinity, plot and
        // sensorgram export items.
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportEvaluationItemBaseEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportEvaluationItemBaseEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportKineticsAffinityEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportPlotEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportPlotEntity>()
          .Include<DalEvalCommonV8.EvaluationExport.EvaluationExportSensorgramEntity,
            DalEvalCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportKineticsAffinityEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportKineticsAffinityEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportPlotEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportPlotEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportPropertiesEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportPropertiesEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportReportPointTableEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportReportPointTableEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportSensorgramEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportSensorgramEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportSettingsGroupSelectionEntity>();
        cfg.CreateMap<DalEvalCommonV8.EvaluationExport.EvaluationExportSolventCorrectionEntity,
          DalEvalCommon.EvaluationExport.EvaluationExportSolventCorrectionEntity>();

        // Template messages, marker assignments and marker definitions map by name.
        cfg.CreateMap<DalEvalCommonV8.EvaluationTemplate.EvaluationTemplateMessageEntity,
          DalEvalCommon.EvaluationTemplate.EvaluationTemplateMessageEntity>();

        cfg.CreateMap<DalEvalCommonV8.MarkerAssignment.MarkerAssignmentEntity,
          DalEvalCommon.MarkerAssignment.MarkerAssignmentEntity>();
        cfg.CreateMap<DalEvalCommonV8.MarkerAssignment.MarkerAssignmentsEntity,
          DalEvalCommon.MarkerAssignment.MarkerAssignmentsEntity>();

        cfg.CreateMap<DalEvalCommonV8.MarkerDefinitions.MarkerDefinitionEntity,
          DalEvalCommon.MarkerDefinitions.MarkerDefinitionEntity>();
        cfg.CreateMap<DalEvalCommonV8.MarkerDefinitions.MarkerDefinitionsEntity,
          DalEvalCommon.MarkerDefinitions.MarkerDefinitionsEntity>();

        cfg.CreateMap<DalEvalCommonV8.ReportPointDefinition.ReportPointDefinitionEntity,
          DalEvalCommon.ReportPointDefinition.ReportPointDefinitionEntity>();

        // Sensorgram chart and its settings map by name.
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.SensorgramChartEntity,
          DalEvalCommon.SensorgramChart.SensorgramChartEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.SensorgramChartSettingsEntity,
          DalEvalCommon.SensorgramChart.SensorgramChartSettingsEntity>();
        // Alignment details are polymorphic: injection and report point details keep their
        // concrete type through this base map.
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.Alignments.AlignmentDetailEntity,
            DalEvalCommon.SensorgramChart.Alignments.AlignmentDetailEntity>()
          .Include<DalEvalCommonV8.SensorgramChart.Alignments.InjectionDetailEntity,
            DalEvalCommon.SensorgramChart.Alignments.InjectionDetailEntity>()
          .Include<DalEvalCommonV8.SensorgramChart.Alignments.ReportPointDetailEntity,
            DalEvalCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.Alignments.AlignmentEntity,
          DalEvalCommon.SensorgramChart.Alignments.AlignmentEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.Alignments.AlignmentsEntity,
          DalEvalCommon.SensorgramChart.Alignments.AlignmentsEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.Alignments.InjectionDetailEntity,
          DalEvalCommon.SensorgramChart.Alignments.InjectionDetailEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.Alignments.ReportPointDetailEntity,
          DalEvalCommon.SensorgramChart.Alignments.ReportPointDetailEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.Alignments.ReportPointKeyEntity,
          DalEvalCommon.SensorgramChart.Alignments.ReportPointKeyEntity>();
        // Report point display choices map by name.
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity,
          DalEvalCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoiceEntity>();
        cfg.CreateMap<DalEvalCommonV8.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity,
          DalEvalCommon.SensorgramChart.ShowReportPointSettings.ShowReportPointChoicesEntity>();

        // Solvent correction data and table columns and sort order map by name.
        cfg.CreateMap<DalEvalCommonV8.SolventCorrection.SolventCorrectionCurveEntity,
          DalEvalCommon.SolventCorrection.SolventCorrectionCurveEntity>();
        cfg.CreateMap<DalEvalCommonV8.SolventCorrection.SolventCorrectionEntity,
          DalEvalCommon.SolventCorrection.SolventCorrectionEntity>();
        cfg.CreateMap<DalEvalCommonV8.Table.ColumnsEntity, DalEvalCommon.Table.ColumnsEntity>();
        cfg.CreateMap<DalEvalCommonV8.Table.SortOrderEntity, DalEvalCommon.Table.SortOrderEntity>();

        // Curve sources are polymorphic across namespaces: the base lives in the common table
        // types, while derived sources come from common, plot and sensorgram entities. Each
        // derived pair is registered in its own region.
        cfg.CreateMap<DalEvalCommonV8.Table.CurveSourceEntity, DalEvalCommon.Table.CurveSourceEntity>()
          .Include<DalEvalCommonV8.Table.GeneralVariableSourceEntity, DalEvalCommon.Table.GeneralVariableSourceEntity>()
          .Include<DalEvalCommonV8.Table.InjectVariableSourceEntity, DalEvalCommon.Table.InjectVariableSourceEntity>()
          .Include<DalEvalCommonV8.Table.ReportPointSourceEntity, DalEvalCommon.Table.ReportPointSourceEntity>()
          .Include<DalEvalCommonV8.Table.UserDefinedVariableSourceEntity,
            DalEvalCommon.Table.UserDefinedVariableSourceEntity>()
          .Include<DalEvalPlotV8.CurvePointSource.BoundaryValuesSourceEntity,
            DalEvalPlot.CurvePointSource.BoundaryValuesSourceEntity>()
          .Include<DalEvalPlotV8.CurvePointSource.CurrentXValueSourceEntity,
            DalEvalPlot.CurvePointSource.CurrentXValueSourceEntity>()
          .Include<DalEvalPlotV8.CurvePointSource.FormulaPointSourceEntity,
            DalEvalPlot.CurvePointSource.FormulaPointSourceEntity>()
          .Include<DalEvalSensoV8.CurvePointSource.SubtractedCurvesPointSourceEntity,
            DalEvalSenso.CurvePointSource.SubtractedCurvesPointSourceEntity>();
        // Table-level derived curve sources referenced by the Include chain above.
        cfg.CreateMap<DalEvalCommonV8.Table.GeneralVariableSourceEntity,
          DalEvalCommon.Table.GeneralVariableSourceEntity>();
        cfg.CreateMap<DalEvalCommonV8.Table.InjectVariableSourceEntity, DalEvalCommon.Table.InjectVariableSourceEntity>();
        cfg.CreateMap<DalEvalCommonV8.Table.ReportPointSourceEntity, DalEvalCommon.Table.ReportPointSourceEntity>();
        cfg.CreateMap<DalEvalCommonV8.Table.UserDefinedVariableSourceEntity,
          DalEvalCommon.Table.UserDefinedVariableSourceEntity>();

        // Variable edit entities (columns, units, steps, chip spots, injections) map by name.
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.ColumnDescriptionEntity,
          DalEvalCommon.VariableEdit.ColumnDescriptionEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.EditedConcentrationUnitEntity,
          DalEvalCommon.VariableEdit.EditedConcentrationUnitEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.EditedStepEntity, DalEvalCommon.VariableEdit.EditedStepEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.EvaluationPropertiesChipSpotEntity,
          DalEvalCommon.VariableEdit.EvaluationPropertiesChipSpotEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.InjectionDataEditEntity,
          DalEvalCommon.VariableEdit.InjectionDataEditEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.InjectionEditEntity, DalEvalCommon.VariableEdit.InjectionEditEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.StepEntity, DalEvalCommon.VariableEdit.StepEntity>();

        cfg.CreateMap<DalEvalCommonV8.VariableEdit.VariableEditEntity, DalEvalCommon.VariableEdit.VariableEditEntity>();
        cfg.CreateMap<DalEvalCommonV8.VariableEdit.UserDefinedVariableColumnEntity,
          DalEvalCommon.VariableEdit.UserDefinedVariableColumnEntity>();

        // Remove-ranges entities map by name.
        cfg.CreateMap<DalEvalCommonV8.RemoveRanges.RemoveRangesCurveSetEntity,
          DalEvalCommon.RemoveRanges.RemoveRangesCurveSetEntity>();
        cfg.CreateMap<DalEvalCommonV8.RemoveRanges.ChartRangesEntity, DalEvalCommon.RemoveRanges.ChartRangesEntity>();
        cfg.CreateMap<DalEvalCommonV8.RemoveRanges.RangeEntity, DalEvalCommon.RemoveRanges.RangeEntity>();
        cfg.CreateMap<DalEvalCommonV8.RemoveRanges.RemoveRangesCurveEntity,
          DalEvalCommon.RemoveRanges.RemoveRangesCurveEntity>();

        #endregion EvalEntity.EvaluationCommon

        #region EvalEntity.KineticsAffinity

        // Start of the kinetics/affinity maps; blank subtraction settings here are specific to
        // kinetics/affinity.
        cfg.CreateMap<DalEvalKinv8.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity,
          DalEvalKin.BlankSubtraction.KineticsAffinityBlankSubtractionSettingsEntity>();
        // Fit model, fit result, fit setting and missing-parameter entities map by name.
        cfg.CreateMap<DalEvalKinv8.FitModels.FitEntity, DalEvalKin.FitModels.FitEntity>();
        cfg.CreateMap<DalEvalKinv8.FitModels.FitResultsEntity, DalEvalKin.FitModels.FitResultsEntity>();
        cfg.CreateMap<DalEvalKinv8.FitModels.FitSettingsEntity, DalEvalKin.FitModels.FitSettingsEntity>();
        cfg.CreateMap<DalEvalKinv8.FitModels.MissingParametersEntity, DalEvalKin.FitModels.MissingParametersEntity>();
        // Parameter entities, in both report and template collections, map by name.
        cfg.CreateMap<DalEvalKinv8.Parameters.FittedParameterItemEntity,
          DalEvalKin.Parameters.FittedParameterItemEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.ParameterFitOptionsEntity, DalEvalKin.Parameters.ParameterFitOptionsEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.ReportParameterCollectionEntity,
          DalEvalKin.Parameters.ReportParameterCollectionEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.ReportParameterItemEntity, DalEvalKin.Parameters.ReportParameterItemEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.TemplateParameterCollectionEntity,
          DalEvalKin.Parameters.TemplateParameterCollectionEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.TemplateParameterItemEntity,
          DalEvalKin.Parameters.TemplateParameterItemEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.ParameterEntity, DalEvalKin.Parameters.ParameterEntity>();
        cfg.CreateMap<DalEvalKinv8.Parameters.ParameterIdentifierEntity, DalEvalKin.Parameters.ParameterIdentifierEntity>();

        // The result table holds columns typed as ResultColumnEntity; the Include chain below
        // keeps each column's concrete type.
        cfg.CreateMap<DalEvalKinv8.ResultTable.ResultTableEntity, DalEvalKin.ResultTable.ResultTableEntity>();
        // Five derived column types; each has its own map registered right after this chain.
        cfg.CreateMap<DalEvalKinv8.ResultTable.ResultColumnEntity, DalEvalKin.ResultTable.ResultColumnEntity>()
          .Include<DalEvalKinv8.ResultTable.GeneralResultColumnEntity,
            DalEvalKin.ResultTable.GeneralResultColumnEntity>()
          .Include<DalEvalKinv8.ResultTable.InjectResultColumnEntity, DalEvalKin.ResultTable.InjectResultColumnEntity>()
          .Include<DalEvalKinv8.ResultTable.ParameterDefinitionColumnEntity,
            DalEvalKin.ResultTable.ParameterDefinitionColumnEntity>()
          .Include<DalEvalKinv8.ResultTable.QualityResultColumnEntity, DalEvalKin.ResultTable.QualityResultColumnEntity>()
          .Include<DalEvalKinv8.ResultTable.UserDefinedVariableResultColumnEntity,
            DalEvalKin.ResultTable.UserDefinedVariableResultColumnEntity>();
        cfg.CreateMap<DalEvalKinv8.ResultTable.GeneralResultColumnEntity,
          DalEvalKin.ResultTable.GeneralResultColumnEntity>();
        cfg.CreateMap<DalEvalKinv8.ResultTable.InjectResultColumnEntity,
          DalEvalKin.ResultTable.InjectResultColumnEntity>();
        cfg.CreateMap<DalEvalKinv8.ResultTable.ParameterDefinitionColumnEntity,
          DalEvalKin.ResultTable.ParameterDefinitionColumnEntity>();
        cfg.CreateMap<DalEvalKinv8.ResultTable.QualityResultColumnEntity,
          DalEvalKin.ResultTable.QualityResultColumnEntity>();
        cfg.CreateMap<DalEvalKinv8.ResultTable.UserDefinedVariableResultColumnEntity,
          DalEvalKin.ResultTable.UserDefinedVariableResultColumnEntity>();

        // Result table template and sort entries map by name.
        cfg.CreateMap<DalEvalKinv8.ResultTable.ResultTableTemplate,
          DalEvalKin.ResultTable.ResultTableTemplate>();
        cfg.CreateMap<DalEvalKinv8.ResultTable.SortEntryEntity, DalEvalKin.ResultTable.SortEntryEntity>();
        // Kinetics settings entities: affinity ranges, Rmax, curves, labels, GUI state, thumbnails
        // and rates. KineticsEntity is also a target of the ItemEntityBase Include chain.
        cfg.CreateMap<DalEvalKinv8.Settings.AffinityRangeAllSeriesSettingsEntity,
          DalEvalKin.Settings.AffinityRangeAllSeriesSettingsEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.AffinityRangeEntity, DalEvalKin.Settings.AffinityRangeEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.ConstantRmaxEntity, DalEvalKin.Settings.ConstantRmaxEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.KinCurveEntity, DalEvalKin.Settings.KinCurveEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.KineticsEntity, DalEvalKin.Settings.KineticsEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.DataLabelsEntity, DalEvalKin.Settings.DataLabelsEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.KineticsGuiStateEntity, DalEvalKin.Settings.KineticsGuiStateEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.KineticsThumbnailSettingsEntity,
          DalEvalKin.Settings.KineticsThumbnailSettingsEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.OnOffRateEntity, DalEvalKin.Settings.OnOffRateEntity>();

        cfg.CreateMap<DalEvalCommonV8.RemoveRanges.RangeEntity, DalEvalCommon.RemoveRanges.RangeEntity>();
        cfg.CreateMap<DalEvalCommonV8.RemoveRanges.ChartRangesEntity, DalEvalCommon.RemoveRanges.ChartRangesEntity>();
        // Sample curve collections and series map by name.
        cfg.CreateMap<DalEvalKinv8.Settings.SampleCurveCollectionEntity,
          DalEvalKin.Settings.SampleCurveCollectionEntity>();
        cfg.CreateMap<DalEvalKinv8.Settings.SeriesEntity, DalEvalKin.Settings.SeriesEntity>();

        #endregion EvalEntity.KineticsAffinity

        #region EvalEntity.Plot

        // Start of the plot maps: axes, boundaries, variables, GUI state and data labels.
        // PlotEntity is also a target of the ItemEntityBase Include chain.
        cfg.CreateMap<DalEvalPlotV8.AxisSettingsEntity, DalEvalPlot.AxisSettingsEntity>();
        cfg.CreateMap<DalEvalPlotV8.AxisSettingEntity, DalEvalPlot.AxisSettingEntity>();
        cfg.CreateMap<DalEvalPlotV8.BoundariesEntity, DalEvalPlot.BoundariesEntity>();
        cfg.CreateMap<DalEvalPlotV8.BoundaryEntity, DalEvalPlot.BoundaryEntity>();
        cfg.CreateMap<DalEvalPlotV8.InjectMetadataVariableEntity, DalEvalPlot.InjectMetadataVariableEntity>();
        cfg.CreateMap<DalEvalPlotV8.PlotEntity, DalEvalPlot.PlotEntity>();
        cfg.CreateMap<DalEvalPlotV8.RightAxisSettingsEntity, DalEvalPlot.RightAxisSettingsEntity>();
        cfg.CreateMap<DalEvalPlotV8.PlotGuiStateEntity, DalEvalPlot.PlotGuiStateEntity>();
        cfg.CreateMap<DalEvalPlotV8.VariableEntity, DalEvalPlot.VariableEntity>();
        cfg.CreateMap<DalEvalPlotV8.DataLabelsEntity, DalEvalPlot.DataLabelsEntity>();

        // Plot-specific curve point sources reached through the CurveSourceEntity Include chain.
        cfg.CreateMap<DalEvalPlotV8.CurvePointSource.BoundaryValuesSourceEntity,
          DalEvalPlot.CurvePointSource.BoundaryValuesSourceEntity>();
        cfg.CreateMap<DalEvalPlotV8.CurvePointSource.CurrentXValueSourceEntity,
          DalEvalPlot.CurvePointSource.CurrentXValueSourceEntity>();
        cfg.CreateMap<DalEvalPlotV8.CurvePointSource.FormulaPointSourceEntity,
          DalEvalPlot.CurvePointSource.FormulaPointSourceEntity>();
        // Ranking cut-off settings map by name.
        cfg.CreateMap<DalEvalPlotV8.RankingCutOff.RankingEntity, DalEvalPlot.RankingCutOff.RankingEntity>();
        // Report point adjustment entities (control adjustment and blank subtraction tables with
        // their rows) map by name.
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.AdjustedModelBaseEntity,
          DalEvalPlot.ReportPointAdjustment.AdjustedModelBaseEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.AdjustmentForControlEntity,
          DalEvalPlot.ReportPointAdjustment.AdjustmentForControlEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.AdjustmentForControlTableEntity,
          DalEvalPlot.ReportPointAdjustment.AdjustmentForControlTableEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.AdjustmentForControlTableRowEntity,
          DalEvalPlot.ReportPointAdjustment.AdjustmentForControlTableRowEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.BlankSubtractionEntity,
          DalEvalPlot.ReportPointAdjustment.BlankSubtractionEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.BlankSubtractionTableEntity,
          DalEvalPlot.ReportPointAdjustment.BlankSubtractionTableEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.BlankSubtractionTableRowEntity,
          DalEvalPlot.ReportPointAdjustment.BlankSubtractionTableRowEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.ListItemControlTypeEntity,
          DalEvalPlot.ReportPointAdjustment.ListItemControlTypeEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.ReportPointAdjustmentEntity,
          DalEvalPlot.ReportPointAdjustment.ReportPointAdjustmentEntity>();
        cfg.CreateMap<DalEvalPlotV8.ReportPointAdjustment.ReportPointAdjustmentEntity,
          DalEvalPlot.ReportPointAdjustment.ReportPointAdjustmentEntity>();

        #endregion EvalEntity.Plot

        #region EvalEntity.Sensorgram

        // Start of the sensorgram maps; SensorgramEntity is also a target of the ItemEntityBase
        // Include chain.
        cfg.CreateMap<DalEvalSensoV8.ChartTabEntity, DalEvalSenso.ChartTabEntity>();
        cfg.CreateMap<DalEvalSensoV8.SensorgramEntity, DalEvalSenso.SensorgramEntity>();
        cfg.CreateMap<DalEvalSensoV8.SensorgramGuiStateEntity, DalEvalSenso.SensorgramGuiStateEntity>();

        // Sensorgram curve point source reached through the CurveSourceEntity Include chain.
        cfg.CreateMap<DalEvalSensoV8.CurvePointSource.SubtractedCurvesPointSourceEntity,
          DalEvalSenso.CurvePointSource.SubtractedCurvesPointSourceEntity>();
        // Curve and cycle subtraction settings map by name.
        cfg.CreateMap<DalEvalSensoV8.CurveSubtraction.CurveSubtractionEntity,
          DalEvalSenso.CurveSubtraction.CurveSubtractionEntity>();
        cfg.CreateMap<DalEvalSensoV8.CurveSubtraction.CycleSubtractionEntity,
          DalEvalSenso.CurveSubtraction.CycleSubtractionEntity>();

        #endregion EvalEntity.Sensorgram

        #endregion EvaluationCommon
      });
      // Throws if any destination member of a registered map has neither a same-named source
      // member nor explicit configuration, so adding a v9 property without handling it here breaks
      // construction.
      configuration.AssertConfigurationIsValid();
      // The mapper is created only after validation passes.
      _mapper = configuration.CreateMapper();
    }

    /// <summary>
    ///   Adds missing mix grouping sections for each InjectionGroupType (type definition is in old group settings).
    /// </summary>
    private static void AddMissingMixGroupingSections(DalEvalCommon.CurveGrouping.GroupingEntity target)
    {
      // OfType also returns user-defined variable choices, because they derive from the injection
      // choice, so they are filtered out explicitly. The last plain injection choice of the
      // VariableInjection type is the anchor.
      var mixListInject =
        target.GroupingChoices.OfType<DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
          .Where(g => !(g is DalEvalCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity))
          .LastOrDefault(g =>
            g.InjectionGroupingType == DalEvalCommon.CurveGrouping.InjectionGroupingType.VariableInjection);
      // When no such anchor exists, no variable-injection mix choices are added.
      if (mixListInject != null)
      {
        // Position of the anchor at this point; the two inserts below both use this index.
        var mixListInjectIndex = target.GroupingChoices.IndexOf(mixListInject);
        // Inserting at the anchor's index moves the anchor one place down. Example: [A, V] with V
        // at 1 becomes [A, MixFraction, V].
        target.GroupingChoices.Insert(
          mixListInjectIndex,
          new DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity(
            false,
            DalEvalCommon.CurveGrouping.GroupingChoiceType.MixFractionGroupingChoice,
            DalEvalCommon.CurveGrouping.InjectionGroupingType.VariableInjection));
        // Inserting at the same index again puts this choice ahead of the previous one, giving [A,
        // MixSolution, MixFraction, V]. Both new choices are built with false as the first
        // constructor argument.
        target.GroupingChoices.Insert(
          mixListInjectIndex,
          new DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity(
            false,
            DalEvalCommon.CurveGrouping.GroupingChoiceType.MixSolutionGroupingChoice,
            DalEvalCommon.CurveGrouping.InjectionGroupingType.VariableInjection));
      }

      // The response-injection pass runs on the list as it stands after the variable pass. The
      // choices just inserted have the VariableInjection type, so they cannot be picked as this
      // anchor.
      var mixListStep = target.GroupingChoices.OfType<DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity>()
        .Where(g => !(g is DalEvalCommon.CurveGrouping.UserDefinedVariableGroupingChoiceEntity))
        .LastOrDefault(g =>
          g.InjectionGroupingType == DalEvalCommon.CurveGrouping.InjectionGroupingType.ResponseInjection);
      // When no response-injection anchor exists, the list keeps only the changes from the
      // variable pass.
      if (mixListStep != null)
      {
        // Looked up after the earlier inserts, so the index reflects the shifted positions.
        var mixListStepIndex = target.GroupingChoices.IndexOf(mixListStep);
        // Same pattern as above: the fraction choice goes in first and is pushed down by the
        // solution choice, leaving solution, fraction, anchor.
        target.GroupingChoices.Insert(
          mixListStepIndex,
          new DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity(
            false,
            DalEvalCommon.CurveGrouping.GroupingChoiceType.MixFractionGroupingChoice,
            DalEvalCommon.CurveGrouping.InjectionGroupingType.ResponseInjection));
        // Ends with mix solution directly before mix fraction, both directly before the
        // response-injection anchor.
        target.GroupingChoices.Insert(
          mixListStepIndex,
          new DalEvalCommon.CurveGrouping.InjectionGroupingChoiceEntity(
            false,
            DalEvalCommon.CurveGrouping.GroupingChoiceType.MixSolutionGroupingChoice,
            DalEvalCommon.CurveGrouping.InjectionGroupingType.ResponseInjection));
      }
    }

    /// <summary>
    /// Adds missing mix sections for each injection type and index.
    /// </summary>
    private static void AddMissingMixFilterSections(DalEvalCommon.CurveFilter.CurveFilterEntity target)
    {
      // Collects each distinct injection key among injection sections, in order of first
      // appearance, using InjectComparer. Example: sections keyed (R,0), (R,0), (V,1) give two
      // keys. ToList fixes this list, so the inserts below do not change what the loop visits.
      var itemsForMix = target.FilterSectionEntities.Where(i => i.IsInjectionCurveFilterSectionEntity)
        .Select(i => i.InjectionTypeAndIndex).Distinct(new InjectComparer()).ToList();

      // Each distinct key gets one pair of mix sections, whether or not such sections are already
      // present.
      foreach (var inject in itemsForMix)
      {
        // Finds the last injection section with the same index and injection type. The key came
        // from these same sections, so a match exists. The new sections are inserted before the
        // match, so the match stays the last one for its key.
        var childForMixInject = target.FilterSectionEntities.Where(i => i.IsInjectionCurveFilterSectionEntity).LastOrDefault(i =>
          i.InjectionTypeAndIndex.Index == inject.Index &&
          i.InjectionTypeAndIndex.InjectionType == inject.InjectionType);

        // Position is looked up again on every pass because the inserts made for earlier keys
        // shift later sections down by two.
        var currentMixChildForMedInjectIndex = target.FilterSectionEntities.IndexOf(childForMixInject);
        // Example: [S1(R,0), S2(R,0), S3(V,1)]. For (R,0) the anchor S2 is at 1, and this gives
        // [S1, MixFraction, S2, S3].
        target.FilterSectionEntities.Insert(currentMixChildForMedInjectIndex,
          new DalEvalCommon.CurveFilter.CurveFilterSectionEntity(
            DalEvalCommon.CurveFilter.CurveFilterSectionType.MixFractionFilterSection, false, inject));

        // The same index puts mix solution ahead of mix fraction, giving [S1, MixSolution,
        // MixFraction, S2, S3]. For (V,1), S3 is then found at index 4. Both new sections get the
        // same inject object.
        target.FilterSectionEntities.Insert(currentMixChildForMedInjectIndex,
          new DalEvalCommon.CurveFilter.CurveFilterSectionEntity(
            DalEvalCommon.CurveFilter.CurveFilterSectionType.MixSolutionFilterSection, false,
            inject));
      }
    }

    /// <summary>
    ///  Converts v8 to v9 enums.
    /// </summary>
    private static Enum ConvertToTargetEnum(Enum src)
    {
      // The value arrives as System.Enum, so the concrete v8 enum type is found by pattern
      // matching. Each v8 enum is converted with MapByNameFast to the v9 enum type of the same
      // name.
      if (src is DalEvalCommonV8.Enums.FlowCellTypeDal flowCellType)
      {
        return EnumConverter.MapByNameFast<DalEvalCommon.Enums.FlowCellTypeDal>(flowCellType);
      }

      // Control type values take the same by-name conversion.
      if (src is DalEvalCommonV8.Enums.ControlTypeDal controlType)
      {
        return EnumConverter.MapByNameFast<DalEvalCommon.Enums.ControlTypeDal>(controlType);
      }

      // Sensorgram type values take the same by-name conversion.
      if (src is DalEvalCommonV8.Enums.SensorgramTypeDal sensoType)
      {
        return EnumConverter.MapByNameFast<DalEvalCommon.Enums.SensorgramTypeDal>(sensoType);
      }

      // Step purpose values take the same by-name conversion.
      if (src is DalEvalCommonV8.Enums.StepPurposeTypeDal stepPurpose)
      {
        return EnumConverter.MapByNameFast<DalEvalCommon.Enums.StepPurposeTypeDal>(stepPurpose);
      }

      // Any other enum type ends here, and so does a null value, because no type pattern matches
      // null. Either way the whole mapping call fails.
      throw new ArgumentException("not supported enum", nameof(src));
    }

    #region Converter Version 8 to Version 9

    /// <summary>
    /// Public entry point: returns a new v9 graph built from the given v8 root, including the mix
    /// insertions and enum conversions configured above.
    /// </summary>
    public DalEval.EvaluationEntityRoot Convert(DalEvalV8.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
    {
      return MapEvalEntityRootSourceToTarget(sourceVersionEvaluationEntityRoot);
    }

    /// <summary>
    /// Maps the whole graph in one call; the root map and the maps for its children do all the
    /// work.
    /// </summary>
    private DalEval.EvaluationEntityRoot MapEvalEntityRootSourceToTarget(
      DalEvalV8.EvaluationEntityRoot sourceVersionEvaluationEntityRoot)
    {
      // Uses the mapper built and validated in the constructor.
      return _mapper.Map<DalEval.EvaluationEntityRoot>(sourceVersionEvaluationEntityRoot);
    }

    #endregion Converter Version 8 to Version 9

    /// <summary>
    ///     Helper class for comparing injection type and index
    /// </summary>
    internal class InjectComparer : IEqualityComparer<DalEvalCommon.CurveInjection.InjectionTypeAndIndexEntity>
    {
      /// <summary>
      /// Two injection keys are equal when both Index and InjectionType match; no other member
      /// takes part. Example: (R,0) equals (R,0) but not (V,0).
      /// </summary>
      public bool Equals(DalEvalCommon.CurveInjection.InjectionTypeAndIndexEntity x,
        DalEvalCommon.CurveInjection.InjectionTypeAndIndexEntity y)
        => x.Index == y.Index && x.InjectionType == y.InjectionType;

      /// <summary>
      /// The hash uses only Index, which agrees with Equals because equal keys share an index. Keys
      /// that differ only in injection type share a hash and are told apart by Equals.
      /// </summary>
      public int GetHashCode(DalEvalCommon.CurveInjection.InjectionTypeAndIndexEntity obj) => obj.Index;
    }
  }
}
