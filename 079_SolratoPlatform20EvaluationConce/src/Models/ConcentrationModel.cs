/*
 * ConcentrationModel keeps the state of one concentration evaluation item and links it to its
 * charts, table, thumbnails and grouping choices. Its parameter values live in the injected
 * ConcentrationDataModel, not in this class. Most public Update methods write a new value there
 * and then ask the group factory to rebuild the concentration groups. DoAfterDrawing then pushes
 * the curves of the selected thumbnail groups into the calibration, control-sample and sample
 * charts, reusing the table's selection. A static helper sorts a curve into channel normalization,
 * calibration, control-sample or sample, from its analysis step purpose and the control type of
 * its injection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Factories;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.GuiState;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Models.Table;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.SensorgramChart.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.Models;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.ConcentrationBusiness.Models
{
    /// <summary>
    /// Evaluation item model for concentration analysis; it also serves as the callback for channel
    /// normalization mode and calibration curve type.
    /// </summary>
    public class ConcentrationModel :
        EvaluationItemModel,
        Interfaces.IChannelNormalizationModeCallback,
        Interfaces.ICalibrationCurveTypeCallback
    {
        /// <summary>
        /// Source of the injection assignments; AvailableVariableInjections reads the separated
        /// variable sub-injections from it.
        /// </summary>
        private readonly InjectionAssignmentsProvider _injectionAssignmentsProvider;
        /// <summary>
        /// Backing store for the grouping mode, report point, measured value type and calibration
        /// settings, and for the built groups; the matching properties below only forward to it.
        /// </summary>
        private readonly ConcentrationDataModel _dataModel;
        /// <summary>
        /// Builds, rebuilds and recalculates the concentration and thumbnail groups; this model
        /// never builds groups itself.
        /// </summary>
        private readonly ConcentrationGroupFactory _groupFactory;

        /// <summary>
        /// Tracks which thumbnail groups are selected; it is cleared whenever the thumbnail groups
        /// are regenerated.
        /// </summary>
        public ConcentrationGroupModelSelection GroupSelection { get; } = new ConcentrationGroupModelSelection();

        /// <summary>
        /// Casts the base GuiStateBase, so it throws if the base ever holds a GUI state of another
        /// type; it is only set in the constructor.
        /// </summary>
        public new ConcentrationGuiStateModel GuiState { get { return (ConcentrationGuiStateModel)GuiStateBase; } private set { GuiStateBase = value; } }
        public VariableAndResponseInjectionProvider VariableAndResponseInjectionProvider { get; }
        public VariableAndResponseInjectionsModel VariableAndResponseInjections => VariableAndResponseInjectionProvider.VariableAndResponseInjections;
        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> AvailableVariableInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated.VariableInjections;
        public GroupingModel GroupingModel { get; }
        /// <summary>
        /// Builds a new list on each read, filtering ThumbnailGroups through GroupSelection, so the
        /// order follows ThumbnailGroups; callers that use it more than once should keep the
        /// result, as DoAfterDrawing does.
        /// </summary>
        public IReadOnlyCollection<ConcentrationThumbnailGroupModel> SelectedGroups => ThumbnailGroups.Where(g => GroupSelection.IsSelected(g)).ToList();
        public ThumbnailSettingsModel ThumbnailSettingsModel { get; }
        public ConcentrationChartModel CalibrationChart { get; }
        public SelectableCurves CalibrationChartCurves { get; }
        public CurveMarkerAssignmentModel CalibrationChartMarkerAssignments { get; }
        public ConcentrationChartModel ControlSampleChart { get; }
        public SelectableCurves ControlSampleChartCurves { get; }
        public CurveMarkerAssignmentModel ControlSampleChartMarkerAssignments { get; }
        public ConcentrationChartModel SampleChart { get; }
        public SelectableCurves SampleChartCurves { get; }
        public CurveMarkerAssignmentModel SampleChartMarkerAssignments { get; }

        public SensorgramChartModel SensorgramChartModel { get; }
        public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; }
        public SensorgramChartSettingsModel SensorgramChartSettings { get; }
        public SelectableCurves SensorgramCurves { get; }
        public CurveMarkerAssignmentModel SensorgramChartMarkerAssignments { get; }
        public ConcentrationTableModel TableModel { get; }
        public SelectableCurves TableCurves { get; }
        public CurveMarkerAssignmentModel TableMarkerAssignments { get; }

        /// <summary>
        /// These setters are private so that changes go through the Update methods, which also
        /// rebuild the groups.
        /// </summary>
        public ReportPointDataModelKey SelectedReportPoint { get { return _dataModel.SelectedReportPoint; } private set { _dataModel.SelectedReportPoint = value; } }
        public ConcentrationGroupingMode GroupingMode { get { return _dataModel.GroupingMode; } private set { _dataModel.GroupingMode = value; } }
        public MeasuredValueType MeasuredValueType { get { return _dataModel.MeasuredValueType; } private set { _dataModel.MeasuredValueType = value; } }

        /// <summary>
        /// Both group collections come from the data model and change when the factory rebuilds
        /// groups.
        /// </summary>
        public IReadOnlyCollection<ConcentrationGroupModel> Groups => _dataModel.Groups;
        public IReadOnlyCollection<ConcentrationThumbnailGroupModel> ThumbnailGroups => _dataModel.ThumbnailGroups;

        public CalibrationExpressionType CalibrationExpressionType { get { return _dataModel.CalibrationExpressionType; } private set { _dataModel.CalibrationExpressionType = value; } }
        public CalibrationCurveType CalibrationCurveType { get { return _dataModel.CalibrationCurveType; } private set { _dataModel.CalibrationCurveType = value; } }

        /// <summary>
        /// Read live from the group factory, so it reflects the most recently built groups.
        /// </summary>
        public bool IsConcentrationUnitSameForAllCurves => _groupFactory.IsConcentrationUnitSameForAllCurves;

        public ConcentrationModel(IEvaluationItemDataProvider dataProvider,
            MarkerModel markerModel,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            CurveFilterModel filterModel,
            GroupingModel groupingModel,
            EvaluationItemEntity entity,
            ConcentrationDataModel dataModel,
            ConcentrationGroupFactory groupFactory,
            IGxPFeature gxPFeature,
            ConcentrationChartRelatedModels calibrationChartRelatedModels,
            ConcentrationChartRelatedModels controlSampleChartRelatedModels,
            ConcentrationChartRelatedModels sampleChartRelatedModels,
            SensorgramChartRelatedModels sensorgramChartRelatedModels,
            SelectableCurves tableCurves,
            CurveMarkerAssignmentModel tableMarkerAssignments,
            ConcentrationGuiStateModel guiState,
            ThumbnailSettingsModel thumbnailSettingsModel,
            ConcentrationTableModel tableModel,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger)
            : base(dataProvider, markerModel, filterModel, entity, evaluationItemAuditTrailLogger)
        {
            // Only stores its dependencies; the three ConcentrationChartRelatedModels and the
            // sensorgram bundle are unpacked into their chart, curve-selection and
            // marker-assignment properties.
            VariableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            GroupingModel = groupingModel;
            EntityBase = entity;
            _injectionAssignmentsProvider = injectionAssignmentsProvider;
            _dataModel = dataModel;
            CalibrationChartCurves = calibrationChartRelatedModels.Curves;
            ControlSampleChartCurves = controlSampleChartRelatedModels.Curves;
            SampleChartCurves = sampleChartRelatedModels.Curves;
            SensorgramCurves = sensorgramChartRelatedModels.Curves;
            TableCurves = tableCurves;
            CalibrationChartMarkerAssignments = calibrationChartRelatedModels.MarkerAssignments;
            ControlSampleChartMarkerAssignments = controlSampleChartRelatedModels.MarkerAssignments;
            SampleChartMarkerAssignments = sampleChartRelatedModels.MarkerAssignments;
            SensorgramChartMarkerAssignments = sensorgramChartRelatedModels.MarkerAssignments;
            TableMarkerAssignments = tableMarkerAssignments;
            GuiState = guiState;
            ThumbnailSettingsModel = thumbnailSettingsModel;
            _groupFactory = groupFactory;
            GxPFeature = gxPFeature;
            TableModel = tableModel;
            CalibrationChart = calibrationChartRelatedModels.Chart;
            ControlSampleChart = controlSampleChartRelatedModels.Chart;
            SampleChart = sampleChartRelatedModels.Chart;
            SensorgramChartSettings = sensorgramChartRelatedModels.ChartSettings;
            SensorgramChartModel = sensorgramChartRelatedModels.Chart;
            CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
        }

        /// <summary>
        /// Public entry for a grouping mode change: it applies the mode and its side effects, then
        /// rebuilds the groups.
        /// </summary>
        public void UpdateGroupingMode(ConcentrationGroupingMode groupingMode)
        {
            UpdateGroupingModePrivate(groupingMode);
            CreateConcentrationGroups();
        }

        /// <summary>
        /// Shared by UpdateGroupingMode and UpdateParametersAndGroups; it does not rebuild groups
        /// itself.
        /// </summary>
        private void UpdateGroupingModePrivate(ConcentrationGroupingMode groupingMode)
        {
            GroupingMode = groupingMode;
            // Parallel grouping is not kept together with the Trends curve type: for example,
            // switching to Parallel while the type is Trends changes it to Preceding, and Serial
            // leaves it unchanged.
            if (groupingMode == ConcentrationGroupingMode.Parallel && _dataModel.CalibrationCurveType == CalibrationCurveType.Trends)
            {
                _dataModel.CalibrationCurveType = CalibrationCurveType.Preceding;
            }

            // Keeps the grouping choices in line with the new mode before any groups are built.
            UpdateGroupingChoices(groupingMode);
        }

        /// <summary>
        /// The alignments are recreated before the groups are rebuilt, so that the rebuild runs
        /// after the sensorgram alignments match the new report point.
        /// </summary>
        public void UpdateSelectedReportPoint(ReportPointDataModelKey selectedReportPoint)
        {
            SelectedReportPoint = selectedReportPoint;
            RecreateAlignments();
            CreateConcentrationGroups();
        }

        public void UpdateMeasuredValueType(MeasuredValueType measuredValueType)
        {
            MeasuredValueType = measuredValueType;
            CreateConcentrationGroups();
        }

        public void UpdateCalibrationExpressionType(CalibrationExpressionType calibrationExpressionType)
        {
            CalibrationExpressionType = calibrationExpressionType;
            CreateConcentrationGroups();
        }

        public void UpdateCalibrationCurveType(CalibrationCurveType calibrationCurveType)
        {
            CalibrationCurveType = calibrationCurveType;
            CreateConcentrationGroups();
        }
        
        /// <summary>
        /// Sets all five parameters together and rebuilds the groups once, instead of once per
        /// parameter as the single Update methods would.
        /// </summary>
        public void UpdateParametersAndGroups(ConcentrationGroupingMode groupingMode, 
            ReportPointDataModelKey selectedReportPoint,
            MeasuredValueType measuredValueType,
            CalibrationExpressionType calibrationExpressionType,
            CalibrationCurveType calibrationCurveType)
        {
            UpdateGroupingModePrivate(groupingMode);
            SelectedReportPoint = selectedReportPoint;
            MeasuredValueType = measuredValueType;
            CalibrationExpressionType = calibrationExpressionType;
            CalibrationCurveType = calibrationCurveType;

            CreateConcentrationGroups();
        }

        private void CreateConcentrationGroups()
        {
            _groupFactory.CreateConcentrationGroups();
        }

        /// <summary>
        /// Single throws unless exactly one choice of each of the run, channel and cycle types
        /// exists. In Serial mode the run choice is excluded and the channel choice included. In
        /// Parallel mode the channel choice is excluded, and the run choice is included only while
        /// the cycle choice is disabled. Any other mode leaves both choices unchanged.
        /// </summary>
        private void UpdateGroupingChoices(ConcentrationGroupingMode groupingMode)
        {
            var choices = GroupingModel.GroupingChoices;
            var chooseOne = choices.Single(g => g.ChoiceType == GroupingChoiceType.RunGroupingChoice);
            var serialDilution = choices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelGroupingChoice);
            var compareTo = choices.Single(g => g.ChoiceType == GroupingChoiceType.CycleGroupingChoice);

            switch (groupingMode)
            {
                case ConcentrationGroupingMode.Serial:
                    chooseOne.IsIncluded = false;
                    serialDilution.IsIncluded = true;
                    break;
                case ConcentrationGroupingMode.Parallel:
                    chooseOne.IsIncluded = !compareTo.IsEnabled;
                    serialDilution.IsIncluded = false;
                    break;
            }
        }

        /// <summary>
        /// The old alignments are removed first and then rebuilt against the current state.
        /// </summary>
        private void RecreateAlignments()
        {
            SensorgramChartModel.AlignmentsModel.RemoveAlignments();
            SensorgramChartModel.AlignmentsModel.UpdateAlignments();
        }
        
        /// <summary>
        /// Only the curves whose exclusion changed are passed on, so the factory recalculates
        /// instead of rebuilding all groups.
        /// </summary>
        public void ExcludeUpdated(IReadOnlyCollection<IKey> changedCurves)
        {
            _groupFactory.Recalculate(changedCurves);
        }

        /// <summary>
        /// Returns true only when the thumbnail groups were regenerated, so the caller knows to
        /// refresh; otherwise nothing changes.
        /// </summary>
        public bool UpdateThumbnailGroupsIfRequired()
        {
            if (!IsThumbnailGroupsUpdateRequired())
            {
                return false;
            }

            _groupFactory.CreateThumbnailGroups();
            // The selection is cleared because it referred to the groups that were just replaced.
            GroupSelection.DeselectAll();

            return true;
        }

        /// <summary>
        /// Only Parallel mode can require a rebuild, and only when at least one thumbnail group
        /// fails the factory's validity check; any other mode returns false.
        /// </summary>
        private bool IsThumbnailGroupsUpdateRequired()
        {
            if (GroupingMode == ConcentrationGroupingMode.Parallel)
            {
                return ThumbnailGroups.Any(g=> !ConcentrationThumbnailGroupFactory.IsThumbnailGroupValid(g));
            }

            return false;
        }

        public bool IsAnyChannelNormalizationAvailable => _dataModel.IsAnyChannelNormalizationAvailable;

        /// <summary>
        /// Before when no channel normalization is available, otherwise After; HavePlotableValue
        /// uses this mode to pick which calculated concentration to test.
        /// </summary>
        public ChannelNormalizationMode BestChannelNormalizationMode
        {
            get
            {
                if (!IsAnyChannelNormalizationAvailable)
                {
                    return ChannelNormalizationMode.Before;
                }
                else
                {
                    return ChannelNormalizationMode.After;
                }
            }
        }

        public bool IsSlope => _dataModel.IsSlope;

        /// <summary>
        /// Comes from the SingleRunAndChannelChecker inherited or provided outside this class.
        /// </summary>
        public bool IsSingleRun => SingleRunAndChannelChecker.IsSingleRun;

        /// <summary>
        /// The report points offered for calibration curves depend on the current curve filter.
        /// </summary>
        public IEnumerable<ReportPointDataModelKey> CalibrationCurveReportPoints()
        {
            return ConcentrationReportPointModel.CalibrationCurveReportPoints(CurveFilterModel);
        }

        /// <summary>
        /// Builds the default entity for a new concentration item without needing an instance.
        /// </summary>
        public static ConcentrationEntity CreateDefaultEntity(IEvaluationItemDataProvider dataProvider,
            ICurveFilterDataProvider curveFilterDataProvider,
            IUserDefinedVariableProvider userDefinedVariableProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            return ConcentrationEntityCreator.Create(dataProvider, curveFilterDataProvider, userDefinedVariableProvider, injectionAssignmentsProvider);
        }

        /// <summary>
        /// The list always starts with the evaluation-item concentration feature, followed by
        /// whatever features the current variable and response injections use.
        /// </summary>
        public override IEnumerable<Feature> GetUsedFeatures()
        {
            List<Feature> features = new List<Feature>
            {
                new ConcentrationFeature(ConcentrationFeatureValue.EvaluationItem)
            };
            features.AddRange(GetUsedInjectionFeatures(VariableAndResponseInjections));
            return features;
        }

        /// <summary>
        /// Run after drawing to fill the three concentration charts from the selected thumbnail
        /// groups. The selected groups are read once into a list, because SelectedGroups builds a
        /// new list on each read.
        /// </summary>
        public void DoAfterDrawing()
        {
            var selectedGroups = SelectedGroups;
            // Each included or excluded calibration point adds its curve, so a curve with several
            // points is listed once per point.
            var calibrationCurves = selectedGroups.SelectMany(g => g.CalibrationCurves).SelectMany(c => c.IncludedAndExcludedCalibrationPoints, (c, p) => p.Curve).ToList();
            // Control-sample and sample points are kept only when they have a plottable value;
            // calibration points are not filtered this way.
            var controlSampleCurves = selectedGroups.SelectMany(g => g.IncludedAndExcludedControlSamplePoints.Where(HavePlotableValue), (c, p) => p.Curve).ToList();
            var sampleCurves = selectedGroups.SelectMany(g => g.IncludedAndExcludedSamplePoints.Where(HavePlotableValue), (c, p) => p.Curve).ToList();

            // Each chart gets its curves together with the table's current selection, so the
            // selection made in the table carries over to the charts.
            CalibrationChartCurves.SetValuesAndSelection(calibrationCurves, TableCurves.Selected);
            ControlSampleChartCurves.SetValuesAndSelection(controlSampleCurves, TableCurves.Selected);
            SampleChartCurves.SetValuesAndSelection(sampleCurves, TableCurves.Selected);
        }

        /// <summary>
        /// A point counts as plottable only when its calculated concentration, under the best
        /// normalization mode, has the EqualTo value type; every other value type is left out of
        /// the charts.
        /// </summary>
        private bool HavePlotableValue(PointModel point)
        {
            return point.GetCalculatedConcentration(BestChannelNormalizationMode).ValueType == ConcentrationValueType.EqualTo;
        }

        /// <summary>
        /// Order matters: the grouping choices get the filtered curves first, then the table, and
        /// the groups are rebuilt last from the updated state.
        /// </summary>
        public void UpdateAfterFilterChanged()
        {
            UpdateGroupingAfterFilterChanged();

            TableModel.UpdateAfterFilterChange(CurveFilterModel.FilteredCurves);
            CreateConcentrationGroups();
        }

        /// <summary>
        /// Also public, so the grouping can be refreshed from the filter without rebuilding the
        /// table or the groups.
        /// </summary>
        public void UpdateGroupingAfterFilterChanged()
        {
            GroupingModel.SetCurves(CurveFilterModel.FilteredCurves);
        }

        /// <summary>
        /// The groups are rebuilt first, then the table gets the old and the new variable injection
        /// to update its columns.
        /// </summary>
        public void UpdateAfterSelectedVariableChanged(InjectionTypeAndIndexAndSubInjectionModel oldValue)
        {
            CreateConcentrationGroups();
            TableModel.UpdateAfterVariableInjectionChange(CurveFilterModel.FilteredCurves, oldValue, VariableAndResponseInjections.VariableInjection);
        }
    }

    /// <summary>
    /// Sorts a curve into a concentration point type.
    /// </summary>
    public static class ConcentrationPointTypeHelpers
    {
        public static ConcentrationPointType GetConcentrationPointType(ICurveModel curve,
            Evaluation.EvaluationManagement.DataModels.IInjectionModel injectionModel,
            NamedSubInjectionType namedSubInjection)
        {
            // The step purpose takes priority: a curve from a channel normalization or calibration
            // step gets that type whatever its injection.
            switch (curve.CurveOrigin.AnalysisStepPurpose)
            {
                case Evaluation.EvaluationManagement.DataModels.CycleDataModel.StepPurposeDataModelType.ChannelNormalization:
                    return ConcentrationPointType.ChannelNormalization;
                case Evaluation.EvaluationManagement.DataModels.CycleDataModel.StepPurposeDataModelType.Calibration:
                    return ConcentrationPointType.Calibration;
            }

            // Any other curve is a sample unless its injection is marked as a control.
            if (!IsControl(injectionModel, namedSubInjection))
            {
                return ConcentrationPointType.Sample;
            }

            return ConcentrationPointType.ControlSample;
        }

        /// <summary>
        /// Reads the control type from whichever of three injection shapes matches, checked in
        /// order: the first match wins.
        /// </summary>
        private static bool IsControl(Evaluation.EvaluationManagement.DataModels.IInjectionModel injectionModel,
            NamedSubInjectionType namedSubInjection)
        {
            // Starts as None, so an injection that matches none of the three shapes counts as not
            // a control.
            var controlType = Evaluation.EvaluationManagement.DataModels.ControlDataModelType.None;

            if (injectionModel is Evaluation.EvaluationManagement.DataModels.IInjectionModelAba ab)
            {
                controlType = ab.ControlType;
            }
            else if (injectionModel is Evaluation.EvaluationManagement.DataModels.IInjectionModelCommon ca)
            {
                controlType = ca.ControlType;
            }
            else if (injectionModel is Evaluation.EvaluationManagement.DataModels.IInjectionModelDual du)
            {
                // For this shape the control type belongs to the named sub-injection rather than
                // to the injection as a whole.
                controlType = du.SubInjectionData(namedSubInjection).ControlType;
            }

            // Both positive and negative controls count as control samples; any other control type
            // gives a sample.
            return controlType == Evaluation.EvaluationManagement.DataModels.ControlDataModelType.PositiveControl 
                || controlType == Evaluation.EvaluationManagement.DataModels.ControlDataModelType.NegativeControl;
        }
    }
}
