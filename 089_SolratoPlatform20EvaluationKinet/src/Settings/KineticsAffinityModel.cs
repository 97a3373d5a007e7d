/*
 * Builds and maintains the series of a kinetics and affinity evaluation and applies the user's
 * settings to them. CreateSeriesList turns each curve group into a SeriesModel paired with a
 * SeriesEntity, reusing matching curve entities from the previous series list, and keeps the
 * entity's SeriesList in the same order as the provider's series list. Other methods change the
 * series in place: they pick fit models, apply blank subtraction, affinity range and constant Rmax
 * control, and fold in Rmax ligand decay adjustments. Expected Rmax and baseline differences are
 * recalculated when needed, and exclude changes discard fits and reset acceptance states. Every
 * series whose fits were discarded or whose acceptance state was reset is recorded in two lists,
 * which CalculateExpectedRmax and UpdateAfterExcludeCurveChanged clear first and callers read
 * afterwards.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using Solrato.Platform20.Common.FeatureManagement;
    using Solrato.Platform20.Common.Formatting;
    using Solrato.Platform20.Common.Validation;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveGrouping;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.Settings;
    using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.ReportPointAdjustment;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveFilter.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveGrouping.Models.Choices;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
    using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Item;
    using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.MarkerAssignment;
    using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;
    using Solrato.Platform20.Evaluation.EvaluationManagement.RemoveRanges.Models;
    using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.OnOffRateMap;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.RmaxLigandDecay;
    using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.GuiState;

    /// <summary>
    /// Holds a KineticsEntity through the base EntityBase and a KineticsGuiStateModel through
    /// GuiStateBase. Chart settings, captions, curves and marker assignments are exposed by
    /// forwarding to five groups of related models. The series lists always come from the series
    /// provider modifier. ReplaceWithSeries relies on VisibleAndHiddenSeriesModels and
    /// Entity.SeriesList staying index-aligned.
    /// </summary>
    public class KineticsAffinityModel : EvaluationItemModel, ISeriesModelVisibilityProvider {
        /// <summary>
        /// Fit model identifiers that CreateFitModels assigns as defaults. The dissociation
        /// identifier is also the only model KineticsFitModelNames offers when the response
        /// injection has no type.
        /// </summary>
        private const string KineticsFittingModelKeyOneToOne = "OneToOne";
        private const string KineticsFittingModelKeyOneToOneDissociation = "OneToOneDissociation";
        private const string AffinityFittingModelKeySteadyState = "SteadyState";
        /// <summary>
        /// Separator used by every caption built here, so the solution, ligand and model name parts
        /// read, for example, "A; B; C".
        /// </summary>
        public const string DisplayTextSeparator = "; ";
        /// <summary>
        /// The same object serves as this model's read-only SeriesModelProvider and as the writer
        /// that assigns series. All series lists read here come from it.
        /// </summary>
        private readonly ISeriesModelProviderModifier _seriesModelProviderModifier;
        private readonly IExpectedRmaxCalculator _expectedRmaxCalculator;

        private readonly IBaselineDifferenceCalculator _baselineDifferenceCalculator;
        private readonly InjectionAssignmentsProvider _injectionAssignmentsProvider;
        private readonly SampleRelatedModels _sampleRelatedModels;
        private readonly BlankRelatedModels _blankRelatedModels;
        private readonly ResidualRelatedModels _residualRelatedModels;
        private readonly ReferenceRelatedModels _referenceRelatedModels;
        private readonly AffinityRelatedModels _affinityRelatedModels;
        private readonly OnOffRelatedModels _onOffRelatedModels;
        private readonly SeriesModelFactory _seriesModelFactory;

        /// <summary>
        /// Filled by the discard and reset steps and read by callers through
        /// SeriesWithDiscardedFits. Within one pass the same series can be added more than once,
        /// for example by DiscardFitOfAffectedSeries and again by the Kd recalculation.
        /// </summary>
        private readonly List<SeriesModel> _seriesWithDiscardedFits = new List<SeriesModel>();
        /// <summary>
        /// Holds series whose acceptance state was moved to Undecided. A series is only added when
        /// its state actually changed away from something other than Undecided.
        /// </summary>
        private readonly List<SeriesModel> _seriesWithModifiedAcceptanceStates = new List<SeriesModel>();

        /// <summary>
        /// Stores the injected collaborators. The entity goes to the base constructor and is
        /// assigned again through the Entity setter. That setter writes the same base EntityBase,
        /// so the Entity getter's cast finds a KineticsEntity.
        /// </summary>
        public KineticsAffinityModel(
            IEvaluationItemDataProvider dataProvider,
            SampleRelatedModels sampleRelatedModels,
            BlankRelatedModels blankRelatedModels,
            ResidualRelatedModels residualRelatedModels,
            ReferenceRelatedModels referenceRelatedModels,
            AffinityRelatedModels affinityRelatedModels,
            OnOffRelatedModels onOffRelatedModels,
            RmaxLigandDecayModel rmaxLigandDecayModel,
            RemoveRangesCurveSetModel removeRangesCurveSetModel,
            KineticsEntity entity,
            CurveFilterModel filterModel,
            GroupingModel groupingModel,
            MarkerModel markerModel,
            ISeriesModelProviderModifier seriesModelProviderModifier,
            SeriesModelFactory seriesModelFactory,
            InjectionAssignmentsProvider injectionAssignmentsProvider,

            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            FitModelCreator fitModelCreator,
            IMachineLearningFitModelCreator machineLearningFitModelCreator,
            KineticsAffinityBlankSubtractionModel blankSubtractionModel,
            SeriesModelSelection seriesSelection,
            KineticsThumbnailSettingsModel thumbnailSettings,
            ResultTableModel resultTableModel,
            ICurveTooltipInjectionDataProvider curveTooltipInjectionDataProvider,
            IGxPFeature gxPFeature,
            EvaluationManagement.AuditTrail.IEvaluationItemAuditTrailLogger evaluationItemAuditTrailLogger,
            KineticsGuiStateModel guiState,
            IParentCurveProvider referenceCurveProvider,
            EvaluationManagement.MachineLearning.Model.ClassifierWithDataManagerModel classifierWithDataManagerModel,
            IExpectedRmaxCalculator expectedRmaxCalculator,
            IBaselineDifferenceCalculator baselineDifferenceCalculator,
            KineticsAffinityFeatureAvailability featureAvailability)
            : base(dataProvider, markerModel, filterModel, entity, evaluationItemAuditTrailLogger) {
            _injectionAssignmentsProvider = injectionAssignmentsProvider;
            FitModelCreator = fitModelCreator;
            MachineLearningFitModelCreator = machineLearningFitModelCreator;
            Entity = entity;
            VariableAndResponseInjectionProvider = variableAndResponseInjectionProvider;
            _sampleRelatedModels = sampleRelatedModels;
            _blankRelatedModels = blankRelatedModels;
            _residualRelatedModels = residualRelatedModels;
            _referenceRelatedModels = referenceRelatedModels;
            _affinityRelatedModels = affinityRelatedModels;
            _onOffRelatedModels = onOffRelatedModels;
            RmaxModel = rmaxLigandDecayModel;
            _seriesModelFactory = seriesModelFactory;
            BlankSubtractionModel = blankSubtractionModel;
            GroupingModel = groupingModel;
            SeriesSelection = seriesSelection;
            ThumbnailSettings = thumbnailSettings;
            RemoveRangesCurveSetModel = removeRangesCurveSetModel;
            _seriesModelProviderModifier = seriesModelProviderModifier;
            _expectedRmaxCalculator = expectedRmaxCalculator;
            _baselineDifferenceCalculator = baselineDifferenceCalculator;
            ResultTableModel = resultTableModel;
            CurveTooltipInjectionDataProvider = curveTooltipInjectionDataProvider;
            GxPFeature = gxPFeature;
            GuiState = guiState;
            ReferenceCurveProvider = referenceCurveProvider;
            ClassifierWithDataManagerModel = classifierWithDataManagerModel;
            FeatureAvailability = featureAvailability;
        }

        /// <summary>
        /// The cast assumes EntityBase holds a KineticsEntity, which the constructor guarantees by
        /// passing a KineticsEntity to both base and setter.
        /// </summary>
        protected KineticsEntity Entity {
            get { return (KineticsEntity)base.EntityBase; }
            private set { base.EntityBase = value; }
        }

        /// <summary>
        /// These three flags are stored in the GUI state model rather than in the entity, so they
        /// belong to the view state and not to the evaluation settings.
        /// </summary>
        public bool IsSettingsVisible {
            get { return GuiState.IsSettingsVisible; }
            set { GuiState.IsSettingsVisible = value; }
        }

        public bool IsExcludedDataShown {
            get { return GuiState.IsExcludedDataShown; }
            set { GuiState.IsExcludedDataShown = value; }
        }

        public bool IsCurveMarkersShown {
            get { return GuiState.IsCurveMarkersShown; }
            set { GuiState.IsCurveMarkersShown = value; }
        }

        /// <summary>
        /// Casts the base GUI state back to the kinetics type. The constructor stores a
        /// KineticsGuiStateModel there, so the cast holds.
        /// </summary>
        public KineticsGuiStateModel GuiState {
            get { return (KineticsGuiStateModel)GuiStateBase; }
            private set { GuiStateBase = value; }
        }

        public IParentCurveProvider ReferenceCurveProvider { get; }

        /// <summary>
        /// The affinity range and display flags below are shared by all series. They forward to the
        /// single AffinityRangeAllSeriesSettingsModel from the affinity related models.
        /// </summary>
        public bool IsAffinityRangeVisible {
            get { return AffinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible; }
            set { AffinityRangeAllSeriesSettingsModel.IsAffinityRangeVisible = value; }
        }

        public bool ShowSteadyStateAffinityChartLine {
            get { return AffinityRangeAllSeriesSettingsModel.IsSteadyStateAffinityLineShown; }
            set { AffinityRangeAllSeriesSettingsModel.IsSteadyStateAffinityLineShown = value; }
        }

        public bool ExtrapolateAffinityCurves {
            get { return AffinityRangeAllSeriesSettingsModel.ExtrapolateAffinityCurves; }
            set { AffinityRangeAllSeriesSettingsModel.ExtrapolateAffinityCurves = value; }
        }

        /// <summary>
        /// CalculateExpectedRmax can switch this flag off after a failed calculation, through the
        /// &amp;= at its end, but it never switches it on.
        /// </summary>
        public bool ShowRmaxExpectedAndExtraCurves {
            get { return AffinityRangeAllSeriesSettingsModel.ShowRmaxExpectedAndExtraCurves; }
            set { AffinityRangeAllSeriesSettingsModel.ShowRmaxExpectedAndExtraCurves = value; }
        }

        public ISeriesModelProvider SeriesModelProvider => _seriesModelProviderModifier;

        /// <summary>
        /// The complete series list. Every recalculation loop in this class walks it, so hidden
        /// series are updated as well as visible ones.
        /// </summary>
        public IReadOnlyList<SeriesModel> VisibleAndHiddenSeriesModels => _seriesModelProviderModifier.VisibleAndHiddenSeriesModels;

        public IReadOnlyList<SeriesModel> VisibleSeriesModels => _seriesModelProviderModifier.VisibleSeriesModels;

        public IReadOnlyList<SeriesModel> VisibleSeriesModelsIgnoreClassifications => _seriesModelProviderModifier.VisibleSeriesModelsIgnoreClassifications;

        /// <summary>
        /// Replaces the provider's series without touching Entity.SeriesList. A caller must keep
        /// the entity list aligned itself, as CreateSeriesList does.
        /// </summary>
        protected void SetSeriesModels(List<SeriesModel> seriesModels) {
            _seriesModelProviderModifier.AssignVisibleAndHiddenSeriesModels(seriesModels);
        }

        public GroupingModel GroupingModel { get; }

        /// <summary>
        /// Settings and captions for the five charts come straight from their related-model groups;
        /// this class holds no chart state of its own.
        /// </summary>
        public ChartSettingsModel SamplesChartSettingsModel => _sampleRelatedModels.Settings;

        public ChartSettingsModel BlanksChartSettingsModel => _blankRelatedModels.Settings;

        public ChartSettingsModel ResidualsChartSettingsModel => _residualRelatedModels.Settings;

        public ChartSettingsModel ReferencesChartSettingsModel => _referenceRelatedModels.Settings;

        public ChartSettingsModel AffinityChartSettingsModel => _affinityRelatedModels.Settings;

        public ChartCaptionModel SamplesChartCaptionModel => _sampleRelatedModels.Caption;

        public ChartCaptionModel BlanksChartCaptionModel => _blankRelatedModels.Caption;

        public ChartCaptionModel ResidualsChartCaptionModel => _residualRelatedModels.Caption;

        public ChartCaptionModel ReferencesChartCaptionModel => _referenceRelatedModels.Caption;

        public ChartCaptionModel AffinityChartCaptionModel => _affinityRelatedModels.Caption;

        public RmaxLigandDecayModel RmaxModel { get; }

        public RemoveRangesCurveSetModel RemoveRangesCurveSetModel { get; }

        public SelectableCurves SampleCurves => _sampleRelatedModels.Curves;

        public CurveMarkerAssignmentModel SampleChartMarkerAssignments => _sampleRelatedModels.MarkerAssignments;

        public CurveMarkerAssignmentModel SampleTableMarkerAssignments => _sampleRelatedModels.TableMarkerAssignments;

        public CurveMarkerAssignmentModel OnOffMarkerAssignments => _onOffRelatedModels.MarkerAssignments;

        public SelectableCurves BlanksCurves => _blankRelatedModels.Curves;

        public CurveMarkerAssignmentModel BlanksChartMarkerAssignments => _blankRelatedModels.MarkerAssignments;

        public CurveMarkerAssignmentModel BlanksTableMarkerAssignments => _blankRelatedModels.TableMarkerAssignments;

        public SelectableCurves ResidualsChartCurves => _residualRelatedModels.Curves;

        public CurveMarkerAssignmentModel ResidualsChartMarkerAssignments => _residualRelatedModels.MarkerAssignments;

        public SelectableCurves ReferencesChartCurves => _referenceRelatedModels.Curves;

        public CurveMarkerAssignmentModel ReferencesChartMarkerAssignments => _referenceRelatedModels.MarkerAssignments;

        public CurveMarkerAssignmentModel AffinityChartMarkerAssignments => _affinityRelatedModels.MarkerAssignments;

        public KineticsAffinityBlankSubtractionModel BlankSubtractionModel { get; }

        public FitModelCreator FitModelCreator { get; }

        public IMachineLearningFitModelCreator MachineLearningFitModelCreator { get; }

        public ResultTableModel ResultTableModel { get; }

        /// <summary>
        /// Allowed range for a constant Rmax in response units: 0 to 100000 inclusive, as passed to
        /// ValidationDouble.
        /// </summary>
        public static ValidationDouble ConstantRmaxResponseUnitValidationLimits() {
            return new ValidationDouble(0, 100000);
        }

        /// <summary>
        /// The lower bound of 1 rather than 0 keeps the divisor in
        /// CalculateConstantRmaxResponseUnitPerDalton away from zero for values that pass this
        /// check.
        /// </summary>
        public static ValidationDouble ConstantRmaxDaltonValidationLimits() {
            return new ValidationDouble(1, int.MaxValue);
        }

        /// <summary>
        /// Null until an Rmax ligand decay pass runs with adjustments enabled. Each such pass
        /// replaces it with a new dictionary keyed by series instance. A series only has an entry
        /// when RmaxModel returned an adjustment for it.
        /// </summary>
        public Dictionary<SeriesModel, double> RmaxAdjustments { get; private set; }

        public SampleChartRangesModel SampleChartRanges => _sampleRelatedModels.ChartRanges;

        /// <summary>
        /// Starts as an empty list, so BlankCurveSets falls back to the last selected series until
        /// curves are selected.
        /// </summary>
        public IEnumerable<KinCurveModel> SelectedSampleCurves { get; set; } = new List<KinCurveModel>();

        /// <summary>
        /// Picks the blank sets by precedence. The sets referenced by the selected sample curves
        /// come first, then those of the last selected series, then an empty sequence.
        /// </summary>
        public IEnumerable<SubtractionKinCurveSet> BlankCurveSets {
            get {
                if (SelectedSampleCurves.Any()) {
                    // Curves without a subtraction set are skipped. Distinct collapses curves that
                    // share the same set, so each set appears once.
                    return SelectedSampleCurves.Where(sampleCurve => sampleCurve.KinCurveSubtraction.SubtractionCurveSet != null).Select(
                        sampleCurve => sampleCurve.KinCurveSubtraction.SubtractionCurveSet).Distinct();
                }

                // With neither a curve selection nor a selected series there is nothing to show,
                // so an empty sequence is returned instead of null.
                if (LastSelectedSeriesModel == null) {
                    IEnumerable<SubtractionKinCurveSet> emptyBlankSubtractionCurveList = new List<SubtractionKinCurveSet>();
                    return emptyBlankSubtractionCurveList;
                }

                return LastSelectedSeriesModel.BlankCurveSets;
            }
        }

        public ICurveTooltipInjectionDataProvider CurveTooltipInjectionDataProvider { get; }

        public OnOffRateModel OnOffRateModel => _onOffRelatedModels.Model;

        public bool ShowRejected {
            get { return Entity.ShowRejected; }
            set { Entity.ShowRejected = value; }
        }

        public VisibleAcceptanceState VisibleAcceptanceState {
            // Converts between the business enum and the DAL enum by member name, so both enums
            // must keep matching names for the mapping to work.
            get { return EnumConverter.MapByNameFast<VisibleAcceptanceState>(Entity.VisibleAcceptanceState); }
            set { Entity.VisibleAcceptanceState = EnumConverter.MapByNameFast<VisibleAcceptanceStateDal>(value); }
        }

        public IReadOnlyList<ClassificationType> VisibleClassifications => ResultTableModel.VisibleClassifications;

        public bool IsEmptyClassificationsVisible => ResultTableModel.IsEmptyClassificationsVisible;

        /// <summary>
        /// Reading decodes the entity value. Writing also changes the grouping choices, as
        /// SetGroupingModeInEntity shows.
        /// </summary>
        public KineticGroupingMode GroupingMode {
            get { return GetGroupingModeInEntity(Entity); }
            set { SetGroupingModeInEntity(Entity, GroupingModel, value); }
        }

        public static KineticGroupingMode GetGroupingModeInEntity(KineticsEntity entity) {
            return EnumConverter.MapByName<KineticGroupingMode>(entity.GroupingMode);
        }

        /// <summary>
        /// Stores the mode and includes the channel grouping choice only for Serial mode. For
        /// example, Serial sets IsIncluded to true and Parallel sets it to false. Single throws
        /// unless exactly one channel grouping choice exists.
        /// </summary>
        public static void SetGroupingModeInEntity(KineticsEntity entity, GroupingModel groupingModel, KineticGroupingMode value) {
            entity.GroupingMode = EnumConverter.MapByName<KineticGroupingModeDal>(value);
            var isSerial = value == KineticGroupingMode.Serial;
            groupingModel.GroupingChoices.Single(g => g.ChoiceType == GroupingChoiceType.ChannelGroupingChoice).IsIncluded = isSerial;
        }

        /// <summary>
        /// The purpose given to every new series entity that CreateSeriesAndEntity creates.
        /// </summary>
        public KineticsAffinityPurpose DefaultPurpose {
            get { return EnumConverter.MapByName<KineticsAffinityPurpose>(Entity.DefaultPurpose); }
            set { Entity.DefaultPurpose = EnumConverter.MapByName<KineticsAffinityPurposeDal>(value); }
        }

        public KineticsThumbnailSettingsModel ThumbnailSettings { get; }

        public VariableAndResponseInjectionProvider VariableAndResponseInjectionProvider { get; }

        public VariableAndResponseInjectionsModel VariableAndResponseInjections => VariableAndResponseInjectionProvider.VariableAndResponseInjections;

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> AllInjections => _injectionAssignmentsProvider.AllInjectionsJoined;

        public IEnumerable<InjectionTypeAndIndexAndSubInjectionModel> VariableInjections => _injectionAssignmentsProvider.InjectionAssignments.SubInjectionsJoined.VariableInjections;

        public AffinityRangeAllSeriesSettingsModel AffinityRangeAllSeriesSettingsModel => _affinityRelatedModels.AffinityRangeAllSeriesSettings;

        /// <summary>
        /// The negation of the single-run check, so an evaluation counts as multi-run whenever the
        /// checker does not report a single run.
        /// </summary>
        public bool IsMultipleRunsEvaluation => !SingleRunAndChannelChecker.IsSingleRun;

        public bool IsSingleChannel => SingleRunAndChannelChecker.IsSingleChannel;

        public SeriesModelSelection SeriesSelection { get; }

        /// <summary>
        /// Looks the selection up by GroupKey in the current series list. A selection made before
        /// the list was rebuilt therefore resolves to the new series with the same key. The result
        /// is null when nothing is selected or no key matches. SingleOrDefault throws if two series
        /// share a key.
        /// </summary>
        public SeriesModel LastSelectedSeriesModel {
            get {
                var lastSelected = SeriesSelection.LastSelected;
                if (lastSelected == null || VisibleAndHiddenSeriesModels == null) {
                    return null;
                }

                return VisibleAndHiddenSeriesModels.SingleOrDefault(s => s.GroupKey.Equals(lastSelected.GroupKey));
            }
        }

        /// <summary>
        /// Offers only the dissociation model when the response injection has no type, matching the
        /// default chosen in CreateFitModels. Otherwise all kinetics fit models of the series are
        /// offered. The result is null when no series is selected.
        /// </summary>
        public IEnumerable<string> KineticsFitModelNames {
            get {
                if (VariableAndResponseInjectionProvider.VariableAndResponseInjections.ResponseInjection.InjectionType == InjectionDataModelType.None) {
                    return LastSelectedSeriesModel?.KineticsFitModelsFromIdentifiers(new[] { KineticsFittingModelKeyOneToOneDissociation })
                                                  .Select(m => m.Settings.Name);
                }

                return LastSelectedSeriesModel?.KineticsFitModels().Select(m => m.Settings.Name);
            }
        }

        /// <summary>
        /// Caption parts in order: series name, then the current kinetics model name. Empty parts
        /// are dropped by JoinCaption.
        /// </summary>
        public string CreateSamplesSystemCaption(SeriesModel series) {
            return JoinCaption(new List<string> { SeriesNameForCaption(series), KineticsModelName(series) });
        }

        public string CreateAffinitySystemCaption(SeriesModel series) {
            return JoinCaption(new List<string> { SeriesNameForCaption(series), AffinityModelName(series) });
        }

        /// <summary>
        /// Drops null or empty parts before joining. For example, the parts "Sol", "" and "Model"
        /// give "Sol; Model", and all-empty parts give an empty string.
        /// </summary>
        private static string JoinCaption(IEnumerable<string> parts) {
            return string.Join(DisplayTextSeparator, parts.Where(s => !string.IsNullOrEmpty(s)));
        }

        /// <summary>
        /// Returns a name only when an affinity fit exists and its results are valid. Otherwise it
        /// returns an empty string, so the caption leaves the model out.
        /// </summary>
        private static string AffinityModelName(SeriesModel series) {
            if (series == null) {
                return string.Empty;
            }

            if (!series.FitExistsAffinity) {
                return string.Empty;
            }

            var affinityFit = series.CurrentFitModelAffinity;

            if (affinityFit == null || !affinityFit.Results.IsValid) {
                return string.Empty;
            }

            return affinityFit.Settings.Name;
        }

        /// <summary>
        /// The same rule as AffinityModelName, applied to the current kinetics fit.
        /// </summary>
        private static string KineticsModelName(SeriesModel series) {
            if (series == null) {
                return string.Empty;
            }

            if (!series.FitExistsKinetics) {
                return string.Empty;
            }

            var kineticsFit = series.CurrentFitModelKinetics;
            if (kineticsFit == null || !kineticsFit.Results.IsValid) {
                return string.Empty;
            }

            return kineticsFit.Settings.Name;
        }

        /// <summary>
        /// The data displayed value is [Solution (from Injection or section defined by 'Ligand type' + 'Pattern']); [Ligand; wherever this applies].
        /// </summary>
        private string SeriesNameForCaption(SeriesModel series) {
            if (series == null) {
                return string.Empty;
            }

            var builder = new StringBuilder();

            // The solution text is taken through GetDistinctCurveValue over the series' curves,
            // using each curve's response injection.
            var solution = series.GetDistinctCurveValue(c => VariableAndResponseInjectionProvider.ResponseInjection(c.Injections).SolutionFromTypePatternConcatenateSubInjections());
            if (!string.IsNullOrEmpty(solution)) {
                if (builder.Length > 0) {
                    builder.Append(DisplayTextSeparator);
                }

                builder.Append(solution);
            }

            // The ligand part follows the solution with a separator. For example, solution "S" and
            // ligand "L" give "S; L", while an empty solution gives just "L".
            var ligand = series.GetDistinctCurveValue(c => VariableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(c.LigandModel));
            if (!string.IsNullOrEmpty(ligand)) {
                if (builder.Length > 0) {
                    builder.Append(DisplayTextSeparator);
                }

                builder.Append(ligand);
            }

            return builder.ToString();
        }

        public ClassifierWithDataManagerModel ClassifierWithDataManagerModel { get; }

        public KineticsAffinityFeatureAvailability FeatureAvailability { get; }

        /// <summary>
        /// When machine learning is on, DeniedAssignments denies nothing, and GetUsedFeatures
        /// reports the classification panel.
        /// </summary>
        private bool UseMachineLearning => ClassifierWithDataManagerModel.MachineLearningSettingsModel.UseMachineLearning;

        /// <summary>
        /// Instance form of the static lookup, using this item's curve filter.
        /// UpdateAtResponseInjectionChanged uses it to point RmaxModel at the new report point,
        /// which may be null.
        /// </summary>
        private Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.ReportPointDataModelKey FindReportPointForSelectedInjection() {
            return FindReportPointForSelectedInjection(CurveFilterModel);
        }

        public static ReportPointDataModelKey FindReportPointForSelectedInjection(CurveFilterModel filterModel) {
            // This takes the first late binding report point found over the filtered curves,
            // skipping curves without one, or null if no curve has one.
            return filterModel.FilteredCurves
                              .Select(c => AdjustedModelBase.FindFirstBindingLateReportPoint(c.ReportPoints.Keys.ToList()))
                              .Where(k => k != null)
                              .FirstOrDefault();
        }

        /// <summary>
        /// Delegates entity creation to KineticsAffinityEntityCreator. By default the entity is not
        /// created for Rmax control.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "It is OK to use default parameters.")]
        public static KineticsEntity CreateDefaultEntity(
            ISingleRunAndChannelChecker singleRunAndChannelChecker,
            ICurveFilterDataProvider curveFilterDataProvider,
            InjectionAssignmentsProvider injectionAssignmentsProvider,
            FitModelCreator fitModelCreator,
            KineticsAffinityPurpose kineticsAffinityPurpose,
            bool createForRmaxControl = false) {
            return KineticsAffinityEntityCreator.CreateDefaultEntity(
                singleRunAndChannelChecker,
                curveFilterDataProvider,
                injectionAssignmentsProvider,
                fitModelCreator,
                kineticsAffinityPurpose,
                createForRmaxControl);
        }

        /// <summary>
        /// Rebuilds all series from the current curve groups. The prior curve entities are read
        /// from Entity.SeriesList inside the query, and the ToList call completes that query before
        /// the list is cleared. Groups that yield no curves fail IsValid and are dropped. Provider
        /// and entity receive the series in the same order, keeping them index-aligned.
        /// </summary>
        public void CreateSeriesList() {
            var seriesAndEntities = GroupingModel.CurveGroups
                                                 .Select(g => CreateSeriesAndEntity(
                                                             g,
                                                             Entity.SeriesList.Select(s => s.SampleCurves)
                                                                   .ToList(),
                                                             VariableAndResponseInjectionProvider))
                                                 .Where(s => s.IsValid())
                                                 .ToList();

            Entity.SeriesList.Clear();
            // Marker curve relationships and the classification filter are reset because they
            // refer to the series being replaced.
            MarkerModel.CurveRelationships.Clear();
            ResultTableModel.ShowAllClassifications();

            _seriesModelProviderModifier.AssignVisibleAndHiddenSeriesModels(seriesAndEntities.Select(s => s.Series));

            // Assigned after the provider update, from the same list, so index i in SeriesList
            // matches index i in VisibleAndHiddenSeriesModels.
            Entity.SeriesList = seriesAndEntities.Select(s => s.Entity).ToList();
        }

        public IReadOnlyCollection<SeriesModel> SeriesWithDiscardedFits => _seriesWithDiscardedFits;

        public IReadOnlyCollection<SeriesModel> SeriesWithModifiedAcceptanceStates => _seriesWithModifiedAcceptanceStates;

        /// <summary>
        /// Called at the start of CalculateExpectedRmax and UpdateAfterExcludeCurveChanged, so the
        /// lists describe only the latest pass.
        /// </summary>
        public void ClearSeriesWithDiscardedFitsAndModifiedAcceptanceStates() {
            _seriesWithDiscardedFits.Clear();
            _seriesWithModifiedAcceptanceStates.Clear();
        }

        /// <summary>
        /// Recomputes expected Rmax for every series. When a steady-state series has a constant
        /// Rmax parameter whose start value tracked the old expected value, the start value is
        /// moved to the new value, the affinity fits are discarded and the acceptance state is
        /// reset. Returns whether any series now has an expected Rmax, and returns true when the
        /// calculation is not applicable.
        /// </summary>
        public bool CalculateExpectedRmax() {
            ClearSeriesWithDiscardedFitsAndModifiedAcceptanceStates();

            // Control calculations are discarded before both branches, so neither branch works
            // from earlier control results.
            _expectedRmaxCalculator?.DiscardControlCalculations();

            // When the feature is off, the grouping is parallel, or there is no calculator,
            // expected Rmax is cleared on all series and the method reports success, so display
            // flags are left unchanged.
            if (!FeatureAvailability.IsExpectedRmaxCurvesAvailable || GroupingMode == KineticGroupingMode.Parallel || _expectedRmaxCalculator == null) {
                foreach (var series in VisibleAndHiddenSeriesModels) {
                    series.MachineLearning.ExpectedRmax = null;
                }

                return true;
            }

            // Formats with one decimal and invariant culture so values compare as text. For
            // example, 123.456 becomes "123.5" and null becomes "".
            string ConvertToExpression(double? value) {
                return value?.ToString("0.0", CultureInfo.InvariantCulture) ?? string.Empty;
            }

            foreach (var series in VisibleAndHiddenSeriesModels) {
                // Captured before the overwrite at 526 because the start-value rule compares
                // against the previous expected value.
                var existingExpectedRmaxStartValue = ConvertToExpression(series.MachineLearning.ExpectedRmax);

                var expectedRmax = _expectedRmaxCalculator.Calculate(series);
                var newExpectedRmaxStartValue = ConvertToExpression(expectedRmax);

                series.MachineLearning.ExpectedRmax = expectedRmax;

                // Single throws unless the series has exactly one steady-state affinity model, so
                // every series built by CreateFitModels must include one.
                var parameter = series.AffinityFitModels().Single(MachineLearningFitHelper.IsSteadyState)
                                      .GetParameter(MachineLearningFitParameter.Rmax);

                var fitParameterIsConstant = parameter.IsConstant;
                // Only a constant Rmax uses its start value as the value, so only then is the
                // start value refreshed.
                if (!fitParameterIsConstant) {
                    continue;
                }

                var existingParameterStartValue = parameter.StartValueExpression;

                // Only update the Start Value if it equals the old Expected Rmax value since it is not trivial to set it to the new Expected Rmax value if the calculation has failed twice in a row or if the status has transitioned from calculation failure to success.
                var oldRmaxStartValue = string.Equals(existingParameterStartValue, existingExpectedRmaxStartValue, StringComparison.Ordinal) ? newExpectedRmaxStartValue : existingParameterStartValue;

                parameter.StartValueExpression = oldRmaxStartValue;

                // True only when the series currently uses the steady-state affinity fit; other
                // affinity models are not affected by the start value.
                var isAffinitySeries = string.Equals(MachineLearningFitHelper.SteadyStateIdentifier,
                                                     series.CurrentFitModelAffinity?.Settings.Identifier, StringComparison.Ordinal);

                var parameterStartValueHasChanged = !string.Equals(oldRmaxStartValue, existingParameterStartValue, StringComparison.Ordinal);
                // A fit made with the old start value no longer matches the settings, so it is
                // discarded and any decision is reset to Undecided. Both changes are recorded.
                if (isAffinitySeries && parameterStartValueHasChanged) {
                    if (series.AcceptanceState != AcceptanceState.Undecided) {
                        series.AcceptanceState = AcceptanceState.Undecided;
                        _seriesWithModifiedAcceptanceStates.Add(series);
                    }

                    series.DiscardAffinityFits();
                    _seriesWithDiscardedFits.Add(series);
                }
            }

            // Success means at least one series has a value, so partial failures still count as
            // success.
            var isCalculationSuccess = IsExpectedRmaxCalculated;

            // The &= can only clear the flags. A failed calculation hides the expected Rmax curves
            // in the chart and thumbnails, and success leaves the user's choice unchanged.
            ShowRmaxExpectedAndExtraCurves &= isCalculationSuccess;

            ThumbnailSettings.ShowRmaxExpectedAndExtraCurves &= isCalculationSuccess;

            return isCalculationSuccess;
        }

        /// <summary>
        /// Clears the ratio on all series and reports success when the quality prediction columns
        /// are unavailable. Otherwise each series updates its ratio, and the result tells whether
        /// any series obtained a value.
        /// </summary>
        public bool CalculateKdFittedRmaxDividedByKdConstantRmax() {
            // ReSharper disable once InvertIf
            if (!FeatureAvailability.IsQualityPredictionColumnsAvailable) {
                foreach (var series in VisibleAndHiddenSeriesModels) {
                    series.MachineLearning.ClearKdFittedRmaxDividedByKdConstantRmax();
                }

                return true;
            }

            foreach (var series in VisibleAndHiddenSeriesModels) {
                series.MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmax(series);
            }

            return IsKdFittedRmaxDividedByKdConstantRmaxCalculated;
        }

        /// <summary>
        /// All returns true on an empty list, so machine learning counts as allowed when no series
        /// is visible.
        /// </summary>
        public bool IsMachineLearningAllowed => VisibleSeriesModels.All(s => s.KineticsAffinityPurpose == KineticsAffinityPurpose.Affinity && s.IsCurrentSteadyState());

        public bool IsExpectedRmaxCalculated => VisibleAndHiddenSeriesModels.Any(s => s.MachineLearning.ExpectedRmax.HasValue);

        private bool IsKdFittedRmaxDividedByKdConstantRmaxCalculated => VisibleAndHiddenSeriesModels.Any(s => s.MachineLearning.KdFittedRmaxDividedByKdConstantRmax.HasValue);

        /// <summary>
        /// Without a calculator the existing baseline differences are left untouched. Otherwise
        /// every series gets a fresh value.
        /// </summary>
        public void CalculateBaselineDifference() {
            if (_baselineDifferenceCalculator == null) {
                return;
            }

            foreach (var series in VisibleAndHiddenSeriesModels) {
                var baselineDifference = _baselineDifferenceCalculator.Calculate(series);
                series.MachineLearning.BaselineDifference = baselineDifference;
            }
        }

        /// <summary>
        /// Expands the keys to their child relations, maps them to sample curves, which includes
        /// the sample curves of series whose blank changed, and discards all current fits of any
        /// series holding one of those curves.
        /// </summary>
        private void DiscardFitOfAffectedSeries(List<IKey> curveKeys) {
            var affectedCurveKeys = GetCurveChildRelations(curveKeys).ToList();
            var affectedCurves = GetSampleCurveModelsFromKeys(affectedCurveKeys).ToList();

            foreach (var seriesModel in VisibleAndHiddenSeriesModels) {
                if (!seriesModel.HasAnyOfCurves(affectedCurves)) {
                    continue;
                }

                if (seriesModel.AcceptanceState != AcceptanceState.Undecided) {
                    seriesModel.AcceptanceState = AcceptanceState.Undecided;
                    _seriesWithModifiedAcceptanceStates.Add(seriesModel);
                }

                seriesModel.DiscardCurrentFits();
                _seriesWithDiscardedFits.Add(seriesModel);
            }
        }

        /// <summary>
        /// Returns early without a calculator, so the Kd ratio step is skipped as well in that
        /// case.
        /// </summary>
        private void RecalculateExpectedRmaxAndKdFittedRmaxDividedByKdConstantRmaxIfAffected(List<IKey> curveKeys) {
            if (_expectedRmaxCalculator == null) {
                return;
            }

            var affectedCurveKeys = GetCurveChildRelations(curveKeys).ToList();
            // Expected Rmax depends on Rmax control curves and positive control curves, so only
            // changes to those trigger a full recalculation.
            var isExpectedRmaxAffected = CurveFilterModel.CurvesFor(affectedCurveKeys).ToList()
                                                         .Any(c => IsExpectedRmaxRmaxControl(c) || IsExpectedRmaxPositiveControl(c));

            RecalculateExpectedRmaxIfAffected(isExpectedRmaxAffected);
            RecalculateKdFittedRmaxDividedByKdConstantRmaxIfAffected(affectedCurveKeys, isExpectedRmaxAffected);
        }

        /// <summary>
        /// Classifications and certainty are cleared first because they were derived with the old
        /// expected Rmax.
        /// </summary>
        private void RecalculateExpectedRmaxIfAffected(bool isExpectedRmaxAffected) {
            if (!isExpectedRmaxAffected) {
                return;
            }

            foreach (var series in VisibleAndHiddenSeriesModels) {
                series.MachineLearning.Classifications.Clear();
                series.MachineLearning.AcceptanceCertainty = null;
            }

            CalculateExpectedRmax();
        }

        /// <summary>
        /// Runs per series in parallel, so results are gathered in concurrent bags and appended to
        /// the shared lists only after the loop. Their order is therefore not fixed. When expected
        /// Rmax was affected, every series has its affinity fits discarded, not only those holding
        /// changed curves.
        /// </summary>
        private void RecalculateKdFittedRmaxDividedByKdConstantRmaxIfAffected(
            IReadOnlyCollection<IKey> affectedCurveKeys,
            bool isExpectedRmaxAffected) {
            var affectedCurves = GetSampleCurveModelsFromKeys(affectedCurveKeys).ToList();

            var acceptanceStatesBag = new ConcurrentBag<SeriesModel>();
            var fitsBag = new ConcurrentBag<SeriesModel>();

            Parallel.ForEach(VisibleAndHiddenSeriesModels, seriesModel => {
                var hasAnyOfCurves = seriesModel.HasAnyOfCurves(affectedCurves);

                if (!isExpectedRmaxAffected && !hasAnyOfCurves) {
                    return;
                }

                if (seriesModel.AcceptanceState != AcceptanceState.Undecided) {
                    seriesModel.AcceptanceState = AcceptanceState.Undecided;
                    acceptanceStatesBag.Add(seriesModel);
                }

                seriesModel.DiscardAffinityFits();
                fitsBag.Add(seriesModel);

                seriesModel.MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmax(seriesModel);
            });

            _seriesWithModifiedAcceptanceStates.AddRange(acceptanceStatesBag);
            _seriesWithDiscardedFits.AddRange(fitsBag);
        }

        /// <summary>
        /// An Rmax control curve is identified by the step purpose of its cycle alone.
        /// </summary>
        private static bool IsExpectedRmaxRmaxControl(ICurveModel curve) {
            return curve.CurveOrigin.AnalysisStepPurpose == EvaluationManagement.DataModels.CycleDataModel.StepPurposeDataModelType.RmaxControl;
        }

        /// <summary>
        /// A positive control is an Analysis-step curve with an "Analyte binding late" report
        /// point, matched by exact ordinal text, whose injection reports PositiveControl. A missing
        /// report point gives false.
        /// </summary>
        private static bool IsExpectedRmaxPositiveControl(ICurveModel curve) {
            if (curve.CurveOrigin.AnalysisStepPurpose != EvaluationManagement.DataModels.CycleDataModel.StepPurposeDataModelType.Analysis) {
                return false;
            }

            var reportPointKey = curve.ReportPoints.Keys.FirstOrDefault(k => string.Equals(k.ReportPointType, "Analyte binding late", StringComparison.Ordinal));
            if (reportPointKey == null) {
                return false;
            }

            var reportPointDataModel = curve.ReportPoints.GetReportPoint(reportPointKey);

            return reportPointDataModel.HasInjection && reportPointDataModel.InjectionModel.ControlTypeFromTypePatternPreferSubInjectionA() ==
                                                                                                      EvaluationManagement.DataModels.ControlDataModelType.PositiveControl;
        }

        private static void UpdateCurveRelationships(IEnumerable<KinCurveModel> curves) {
            foreach (var curve in curves) {
                curve.UpdateCurveRelationships();
            }
        }

        /// <summary>
        /// Reuses earlier curve entities whose stored key matches a curve of the group, keeping the
        /// group's curve order. Curves without a match are left out, and null prior curves give an
        /// empty list. If keys repeat, the first match wins.
        /// </summary>
        private static IEnumerable<KinCurveEntity> GetSampleCurves(
            ICurveGroupModel group,

            IReadOnlyCollection<SampleCurveCollectionEntity> priorCurves) {
            var allSampleCurves = new List<KinCurveEntity>();

            if (priorCurves != null) {
                var existingCurves = group.Curves.ToList();
                var allCurves = priorCurves.SelectMany(p => p.CurveList).ToList();

                allSampleCurves.AddRange(
                    existingCurves
                       .Select(curve => {
                           // The stored key string is wrapped in a StringKey so it can be compared
                           // with the group curve's IKey.
                           return allCurves.FirstOrDefault(c => new StringKey(c.CurveKey).Equals(curve.CurveKey));
                       })
                       .Where(priorCurve => priorCurve != null));
            }

            return allSampleCurves;
        }

        /// <summary>
        /// Creates a default series entity with the item's default purpose and the group's key,
        /// then adds the group's curves together with any reused curve entities. Blank subtraction
        /// is updated before fit models are created. An empty series gets no fit models, and
        /// CreateSeriesList later drops it through IsValid.
        /// </summary>
        private SeriesAndEntity CreateSeriesAndEntity(
            ICurveGroupModel group,
            IReadOnlyCollection<SampleCurveCollectionEntity> priorCurves,
            VariableAndResponseInjectionProvider variableAndResponseInjectionProvider) {
            var seriesEntity = SeriesModel.CreateDefaultEntity(Entity.DefaultPurpose);

            seriesEntity.GroupKey = group.GroupKey;
            var seriesModel = _seriesModelFactory.Create(seriesEntity);
            seriesModel.AddCurvesWithEntity(
                group.Curves,
                GetSampleCurves(group, priorCurves).ToList(),
                variableAndResponseInjectionProvider);

            seriesModel.UpdateBlankSubtraction();

            if (seriesModel.TotalNoIncludedAndExcludedCurves == 0) {
                return new SeriesAndEntity {
                    Series = seriesModel,
                    Entity = seriesEntity
                };
            }

            CreateFitModels(seriesModel);

            return new SeriesAndEntity {
                Series = seriesModel,
                Entity = seriesEntity
            };
        }

        /// <summary>
        /// ClearModels first keeps repeated calls from piling up models. The default settings
        /// depend on the grouping mode, and one fit model is created per setting.
        /// </summary>
        private void CreateFitModels(SeriesModel series) {
            series.ClearModels();

            var kineticModelSettings = FitModelCreator.DefaultFitModelSettings(GroupingMode);
            foreach (var setting in kineticModelSettings) {
                var fitModel = FitModelCreator.CreateFitModel(series, setting);
                series.AddModel(fitModel);
            }

            // When the response injection has no type, only the dissociation model can be used, so
            // it becomes the default. KineticsFitModelNames offers only that model in the same
            // case.
            series.SelectedKineticsFittingModelIdentifier = VariableAndResponseInjectionProvider.VariableAndResponseInjections.ResponseInjection.InjectionType ==
                                                            InjectionDataModelType.None
                                                                ? KineticsFittingModelKeyOneToOneDissociation
                                                                : KineticsFittingModelKeyOneToOne;

            // Steady state is always the default affinity model. This also satisfies the single
            // steady-state lookup in CalculateExpectedRmax.
            series.SelectedAffinityFittingModelIdentifier = AffinityFittingModelKeySteadyState;
        }

        /// <summary>
        /// Swaps in each supplied series that equals an existing one at the same index, updating
        /// the provider and the entity list together. Supplied series without an equal in the list
        /// are ignored, so the count never changes.
        /// </summary>
        public void ReplaceWithSeries(List<SeriesModel> series) {
            var existingSeriesList = VisibleAndHiddenSeriesModels;

            for (var i = 0; i < existingSeriesList.Count; i++) {
                var found = series.FirstOrDefault(s => s.Equals(existingSeriesList[i]));

                if (found != null) {
                    _seriesModelProviderModifier.AssignVisibleOrHiddenSeriesModel(found, i);

                    // Writing by index relies on Entity.SeriesList being aligned with the provider
                    // list.
                    Entity.SeriesList[i] = found.Entity;
                }
            }
        }

        public void UpdateAtVariableInjectionChanged() {
            // A new variable injection changes how curves group, so the groups are reset. Series
            // are rebuilt only when CreateSeriesList runs.
            GroupingModel.ResetGroups();
        }

        public void UpdateAtResponseInjectionChanged() {
            GroupingModel.ResetGroups();
            // The report point for Rmax decay follows the response injection. It may become null
            // when no filtered curve has a late binding report point.
            RmaxModel.ReportPointKeyForCalculation = FindReportPointForSelectedInjection();
        }

        public void UpdateAtFilteredCurvesChanged() {
            BlankSubtractionModel.UpdateBlankDefinitionFinder();
        }

        public static void ApplyKineticsAffinityPurpose(IEnumerable<SeriesModel> seriesModels, KineticsAffinityPurpose kineticsAffinityPurpose) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var series in seriesModels) {
                series.ApplyKineticsAffinityPurpose(kineticsAffinityPurpose);
            }
        }

        /// <summary>
        /// Fits are discarded before the new blank settings take effect because they were fitted to
        /// the old subtracted data. The curve relationships are then refreshed from the new
        /// subtraction.
        /// </summary>
        public static void ApplyBlankSubtractionSettings(IEnumerable<SeriesModel> seriesModels, KineticsAffinityBlankSubtractionSettings blankSubtractionSettings) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var series in seriesModels) {
                series.DiscardCurrentFits();
                series.SetBlankSubtractionSettings(blankSubtractionSettings);
                series.UpdateBlankSubtraction();
                UpdateCurveRelationships(series.SampleCurves);
            }
        }

        /// <summary>
        /// Series whose range already matches are skipped, so their fits survive. Changed series
        /// lose their affinity fits and have the Kd ratio updated or cleared, depending on feature
        /// availability.
        /// </summary>
        public void ApplyAffinityRangeSettings(IEnumerable<SeriesModel> seriesModels, AffinityRangeModel affinityRange) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            if (affinityRange == null) {
                throw new ArgumentNullException(nameof(affinityRange));
            }

            foreach (var series in seriesModels) {
                if (series.EqualsCurrentAffinityRangeSetting(affinityRange)) {
                    continue;
                }

                series.DiscardAffinityFits();
                series.SetAffinityRangeSettings(affinityRange);

                if (!FeatureAvailability.IsQualityPredictionColumnsAvailable) {
                    series.MachineLearning.ClearKdFittedRmaxDividedByKdConstantRmax();
                    continue;
                }

                series.MachineLearning.UpdateKdFittedRmaxDividedByKdConstantRmax(series);
            }
        }

        /// <summary>
        /// Re-applies each series' own current control values, for example after RmaxAdjustments
        /// changed.
        /// </summary>
        public void ApplyConstantRmaxControl(IEnumerable<SeriesModel> seriesModels) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var series in seriesModels) {
                ApplyConstantRmaxControl(series.CurrentFitModelAffinityControlRmax, series.CurrentFitModelAffinityControlMolecularWeight, series);
            }
        }

        public void ApplyConstantRmaxControl(double constantRmaxResponseUnit, double constantRmaxDalton, IEnumerable<SeriesModel> seriesModels) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            foreach (var series in seriesModels) {
                ApplyConstantRmaxControl(constantRmaxResponseUnit, constantRmaxDalton, series);
            }
        }

        /// <summary>
        /// The value per dalton is multiplied by the series' decay adjustment when adjustments are
        /// in use. For example, 500 RU over 50000 Da gives 0.01, and an adjustment of 0.9 makes it
        /// 0.009. Series without an entry keep the unadjusted value.
        /// </summary>
        public void ApplyConstantRmaxControl(double constantRmaxResponseUnit, double constantRmaxDalton, SeriesModel seriesModel) {
            var constantRmaxResponseUnitPerDalton = CalculateConstantRmaxResponseUnitPerDalton(constantRmaxResponseUnit, constantRmaxDalton);
            if (UseRmaxAdjustments && RmaxAdjustments != null && RmaxAdjustments.ContainsKey(seriesModel)) {
                constantRmaxResponseUnitPerDalton = constantRmaxResponseUnitPerDalton * RmaxAdjustments[seriesModel];
            }

            seriesModel.ApplyConstantRmaxControl(constantRmaxResponseUnit, constantRmaxDalton, constantRmaxResponseUnitPerDalton);
        }

        public bool UseRmaxAdjustments => RmaxModel.UseAdjustments;

        /// <summary>
        /// Plain division: 1000 RU and 25000 Da give 0.04 RU per dalton.
        /// </summary>
        private static double CalculateConstantRmaxResponseUnitPerDalton(double constantRmaxResponseUnit, double constantRmaxDalton) {
            return constantRmaxResponseUnit / constantRmaxDalton;
        }

        /// <summary>
        /// Points RmaxModel at the entity's report point adjustment data. When adjustments are on,
        /// it recomputes them for all series and not just the given ones, then applies constant
        /// Rmax control to the given series.
        /// </summary>
        public void ApplyRmaxLigandDecay(IList<SeriesModel> seriesModels) {
            RmaxModel.Entity = Entity.ReportPointAdjustmentEntity;

            if (UseRmaxAdjustments) {
                RmaxAdjustments = new Dictionary<SeriesModel, double>();

                foreach (var seriesModel in VisibleAndHiddenSeriesModels) {
                    // First() needs at least one sample curve. The null check only skips a series
                    // whose first element is null.
                    var firstCurve = seriesModel.SampleCurves.First();

                    if (firstCurve == null) {
                        continue;
                    }

                    var channel = firstCurve.CurveOrigin.FlowChannel;
                    var runId = firstCurve.CurveOrigin.RunId;

                    // Only cycles on the first curve's channel are counted, and each cycle number
                    // once, so repeated cycles do not weight the average.
                    var cycleNumbers = seriesModel.SampleCurves.Where(sc => sc.CurveOrigin.FlowChannel == channel)
                                                  .Select(sc => sc.CurveOrigin.CycleNumber)
                                                  .Distinct()
                                                  .ToArray();

                    if (!cycleNumbers.Any()) {
                        continue;
                    }

                    // The average is the sum of the distinct cycle numbers divided by their count.
                    // For example, cycles 4 and 8 give 12 / 2 = 6, which is passed with the first
                    // curve's run and channel.
                    var averageCycleNumber = cycleNumbers.Sum(cycleNumber => cycleNumber) / cycleNumbers.Length;

                    var calculateAdjustmentForRmaxDecay = RmaxModel.CalculateAdjustmentForCycle(runId, averageCycleNumber, channel);

                    // Series without a computed adjustment get no entry, and
                    // ApplyConstantRmaxControl then uses the unadjusted value for them.
                    if (calculateAdjustmentForRmaxDecay.HasValue) {
                        RmaxAdjustments.Add(seriesModel, calculateAdjustmentForRmaxDecay.Value);
                    }
                }
            }

            ApplyConstantRmaxControl(seriesModels);
        }

        /// <summary>
        /// This method is used when updating Rmax Control Calculations
        /// </summary>
        public void CalculateAdjustmentForRmaxLigandDecay() {
            // Same computation as in ApplyRmaxLigandDecay, but the constant Rmax control is not
            // re-applied afterwards.
            RmaxModel.Entity = Entity.ReportPointAdjustmentEntity;

            if (UseRmaxAdjustments) {
                RmaxAdjustments = new Dictionary<SeriesModel, double>();

                foreach (var seriesModel in VisibleAndHiddenSeriesModels) {
                    var firstCurve = seriesModel.SampleCurves.First();

                    if (firstCurve == null) {
                        continue;
                    }

                    var channel = firstCurve.CurveOrigin.FlowChannel;
                    var runId = firstCurve.CurveOrigin.RunId;

                    var cycleNumbers = seriesModel.SampleCurves.Where(sc => sc.CurveOrigin.FlowChannel == channel)
                                                  .Select(sc => sc.CurveOrigin.CycleNumber)
                                                  .Distinct()
                                                  .ToArray();

                    if (cycleNumbers.Length == 0) {
                        continue;
                    }

                    var averageCycleNumber = cycleNumbers.Sum(cycleNumber => cycleNumber) / cycleNumbers.Length;

                    var calculateAdjustmentForRmaxDecay = RmaxModel.CalculateAdjustmentForCycle(runId, averageCycleNumber, channel);

                    if (calculateAdjustmentForRmaxDecay.HasValue) {
                        RmaxAdjustments.Add(seriesModel, calculateAdjustmentForRmaxDecay.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves alone a series with no kinetics fit that already has this identifier. Any other
        /// series has its kinetics fits discarded and takes the identifier. For example, a fitted
        /// series with the same identifier is still refitted. Returns whether any series changed.
        /// </summary>
        public static bool ApplyKineticsFitModel(IEnumerable<SeriesModel> seriesModels, string kineticsModelIdentifier) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            var wasSeriesChanged = false;

            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var series in seriesModels) {
                if (!series.FitExistsKinetics && string.Equals(series.SelectedKineticsFittingModelIdentifier, kineticsModelIdentifier, StringComparison.Ordinal)) {
                    continue;
                }

                series.DiscardKineticsFits();
                series.SelectedKineticsFittingModelIdentifier = kineticsModelIdentifier;
                wasSeriesChanged = true;
            }

            return wasSeriesChanged;
        }

        /// <summary>
        /// The affinity counterpart of ApplyKineticsFitModel, with the same skip rule and return
        /// value.
        /// </summary>
        public static bool ApplyAffinityFitModel(IEnumerable<SeriesModel> seriesModels, string affinityModelIdentifier) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            var wasSeriesChanged = false;

            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var series in seriesModels) {
                if (!series.FitExistsAffinity && string.Equals(series.SelectedAffinityFittingModelIdentifier, affinityModelIdentifier, StringComparison.Ordinal)) {
                    continue;
                }

                series.DiscardAffinityFits();
                series.SelectedAffinityFittingModelIdentifier = affinityModelIdentifier;
                wasSeriesChanged = true;
            }

            return wasSeriesChanged;
        }

        /// <summary>
        /// Forwards the initial value to each series, which resolves the fit model by purpose and
        /// name.
        /// </summary>
        public static void ApplyInitialValue(IEnumerable<SeriesModel> seriesModels, FitPurpose fitPurpose, string fitModelName, TemplateParameterItem initialValueParameter) {
            if (seriesModels == null) {
                throw new ArgumentNullException(nameof(seriesModels));
            }

            // ReSharper disable once LoopCanBeConvertedToQuery
            foreach (var series in seriesModels) {
                series.ApplyInitialValue(fitPurpose, fitModelName, initialValueParameter);
            }
        }

        #region Marker and Curves

        /// <summary>
        /// Get assignments that are denied of use by others than ML. 
        /// </summary>
        /// <param name="assignments">all assignments changed by user</param>
        /// <param name="isRemove">true if MarkerModel was cleared of </param>
        /// <param name="isRequestingMarkerModel">indicate that this called via MarkerModel that hasValidData is checked to be true i.e. we have dataCurveList and inEvaluationModel has</param>
        public override IEnumerable<MarkerAssignmentModel> DeniedAssignments(IEnumerable<MarkerAssignmentModel> assignments, bool isRemove, bool isRequestingMarkerModel) {
            // With machine learning on, no marker assignment is denied.
            if (UseMachineLearning) {
                return Array.Empty<MarkerAssignmentModel>();
            }

            // Global exclude markers are always checked. Local exclude markers are checked only
            // for requests that come from the marker model.
            var excludeMarkers = new List<Guid> { MarkerModel.MarkerDefinitions.GetExcludeGlobalMarkerDefinition.Key };

            if (isRequestingMarkerModel) {
                excludeMarkers.Add(MarkerModel.MarkerDefinitions.GetExcludeLocalMarkerDefinition.Key);
            }

            var controlCurvesList = CreateControlCurvesList().Select(c => c.CurveKey).ToList();
            var rmaxControlCurvesList = RmaxControlCurves.Select(c => c.CurveKey).ToList();

            // Computed once, so the control-curve rule depends on whether any series at all is
            // decided.
            var isAnyAcceptedOrRejected = VisibleAndHiddenSeriesModels.Any(s => s.IsAcceptedOrRejected);

            // Deny ControlCurves and AnalyteBindingLateRmaxControlCurve with accepted or rejected and non-finished steady states.   
            bool IsCurveNotAvailableForChangesInMarkers(IKey curveKey) => (controlCurvesList.Contains(curveKey) ||
                                                                           rmaxControlCurvesList.Contains(curveKey)) && isAnyAcceptedOrRejected;

            // Checks the series that contain this particular curve, independent of the
            // control-curve rule.
            bool acceptedOrRejectedForCurve(IKey curveKey) => VisibleAndHiddenSeriesModels.Any(s => s.HasCurve(curveKey) && s.IsAcceptedOrRejected);

            // An assignment is denied only when it uses an exclude marker and either hits a
            // control curve while any series is decided, or hits a curve of a decided series. For
            // example, excluding a plain sample curve of an undecided series is allowed.
            return assignments.Where(ma =>
                                         excludeMarkers.Contains(ma.MarkerKey) &&
                                         (IsCurveNotAvailableForChangesInMarkers(ma.CurveKey) || acceptedOrRejectedForCurve(ma.CurveKey))).ToList();
        }

        /// <summary>
        /// Adds the control curves and the included Rmax control curves to the base candidates,
        /// converted to curve models. Distinct removes curves that appear in more than one source.
        /// </summary>
        protected override IEnumerable<ICurveModel> PendingResultUpdateCandidateCurves() {
            var curveModels = base.PendingResultUpdateCandidateCurves().ToList();
            var userControlCurveModels = CreateControlCurvesList().ToList();
            var rmaxControlCurves = RmaxControlCurves.ToList();

            return curveModels.Concat(userControlCurveModels.Select(ConvertToCurveModel))
                              .Concat(rmaxControlCurves.Select(ConvertToCurveModel))
                              .Distinct()
                              .ToList();
        }

        /// <summary>
        /// Only included curves are considered, so excluded Rmax control curves are never
        /// candidates here.
        /// </summary>
        private IEnumerable<ICurveDataModel> RmaxControlCurves => EvaluationCurveProvider.IncludedCurves.Where(IsRmaxControl);

        private static bool IsRmaxControl(ICurveDataModel curveDataModel) {
            return curveDataModel.CurveOrigin.AnalysisStepPurpose == EvaluationManagement.DataModels.CycleDataModel.StepPurposeDataModelType.RmaxControl;
        }

        private ICurveModel ConvertToCurveModel(ICurveDataModel curveDataModel) {
            return CurveFilterModel.CurveFor(curveDataModel.CurveKey);
        }

        /// <summary>
        /// An applied exclude change goes through the full update path with applied set to true.
        /// </summary>
        protected override void UpdateItemResultForCurveExcludeChanges(IReadOnlyList<ICurveModel> changedExcludeCurves) {
            UpdateAfterExcludeCurveChanged(changedExcludeCurves.Select(c => c.CurveKey).ToList(), true);
        }

        /// <summary>
        /// adjusting statistics of acceptance when we have accepted or rejected series and curve markers are changed.
        /// </summary>
        /// <param name="curveKeys">those curves that have marker changed</param>
        public IEnumerable<SeriesModel> UpdateAfterCurveMarkerChanged(List<IKey> curveKeys) {
            var affectedCurveKeys = GetAllCurveRelations(curveKeys);
            return GetSeriesModelsFromKeys(affectedCurveKeys.ToList());
        }

        /// <summary>
        /// Clears the change lists, then, for applied changes, discards the fits of affected series
        /// and recalculates expected Rmax and the Kd ratio. It then refreshes curve relationships
        /// over all relations, clears the curve selection and returns the affected series.
        /// </summary>
        public IEnumerable<SeriesModel> UpdateAfterExcludeCurveChanged(List<IKey> curveKeys, bool applied) {
            ClearSeriesWithDiscardedFitsAndModifiedAcceptanceStates();

            // Do not modify even unsaved series on exclude changes but only on undo (in practical discard previous actions without any state updates except re-calculating therefore we have "applied" for discern these cases)  
            if (!applied) {
                return Array.Empty<SeriesModel>();
            }

            DiscardFitOfAffectedSeries(curveKeys);
            RecalculateExpectedRmaxAndKdFittedRmaxDividedByKdConstantRmaxIfAffected(curveKeys);

            // All relations are used here, a wider set than the child relations used for
            // discarding, so relationships and the returned series cover both directions.
            var affectedCurveKeys = GetAllCurveRelations(curveKeys).ToList();
            var affectedCurves = GetSampleCurveModelsFromKeys(affectedCurveKeys).ToList();
            UpdateCurveRelationships(affectedCurves);
            // The result is a deferred query, so it is evaluated against the series list present
            // when the caller enumerates it.
            var affectedSeries = GetSeriesModelsFromKeys(affectedCurveKeys);

            DeselectAllCurves();

            return affectedSeries;
        }

        /// <summary>
        /// Curves are deselected only when a series is selected, which is when the sample chart
        /// holds curves.
        /// </summary>
        private void DeselectAllCurves() {
            if (LastSelectedSeriesModel != null) {
                SampleCurves.DeselectAllCurves();
            }
        }

        private IEnumerable<SeriesModel> GetSeriesModelsFromKeys(IReadOnlyCollection<IKey> curveKeys) {
            return VisibleAndHiddenSeriesModels.Where(s => curveKeys.Any(s.HasCurve));
        }

        /// <summary>
        /// Besides directly matching sample curves, every sample curve of a series is included when
        /// one of its blank curves matches, because those curves depend on the blank. Distinct
        /// removes repeats across series.
        /// </summary>
        private IEnumerable<KinCurveModel> GetSampleCurveModelsFromKeys(IReadOnlyCollection<IKey> curveKeys) {
            var allSampleCurves = new List<KinCurveModel>();

            foreach (var seriesModel in VisibleAndHiddenSeriesModels) {
                allSampleCurves.AddRange(seriesModel.SampleCurves.Where(c => curveKeys.Contains(c.CurveKey)));
                allSampleCurves.AddRange(seriesModel.BlankList.Where(c => curveKeys.Contains(c.CurveKey)).SelectMany(c => seriesModel.SampleCurves));
            }

            return allSampleCurves.Distinct();
        }

        #endregion

        /// <summary>
        /// Needs a selected series, because LastSelectedSeriesModel is dereferenced without a null
        /// check. All three charts receive the same sample curves.
        /// </summary>
        public void DoBeforeDrawing() {
            SampleCurves.SetValues(LastSelectedSeriesModel.SampleCurves);
            ResidualsChartCurves.SetValues(LastSelectedSeriesModel.SampleCurves);
            ReferencesChartCurves.SetValues(LastSelectedSeriesModel.SampleCurves);
        }

        /// <summary>
        /// A selection in the sample chart is copied to the residuals and references charts. The
        /// two handlers below copy selections back only to the sample chart.
        /// </summary>
        public void UpdateAfterSampleCurvesSelectionChanged() {
            ResidualsChartCurves.SetSelected(SampleCurves.Selected);
            ReferencesChartCurves.SetSelected(SampleCurves.Selected);
        }

        public void UpdateAfterResidualCurvesSelectionChanged() {
            SampleCurves.SetSelected(ResidualsChartCurves.Selected);
        }

        public void UpdateAfterReferenceCurvesSelectionChanged() {
            SampleCurves.SetSelected(ReferencesChartCurves.Selected);
        }

        public CurveColorMap CreateCurveColors() {
            return new CurveColorMap(ColorKeyForCurve);
        }

        /// <summary>
        /// The key is the formatted concentrations of the response injection's sub-injections,
        /// joined by two spaces, then a space and the unit. A missing concentration is formatted as
        /// NaN. Curves with equal concentrations and unit get equal keys.
        /// </summary>
        public string ColorKeyForCurve(ICurveModel c) {
            var concentrations = VariableAndResponseInjectionProvider.ResponseInjection(c.Injections).SubInjectionConcentrations
                                                                     .Select(conc => Formatter.WithNoRounding(conc ?? Single.NaN));

            return string.Join("  ", concentrations) + " " + c.ConcentrationUnitAsString;
        }

        #region features

        /// <summary>
        /// Gathers the features the current settings use: fit models named by the selected
        /// identifiers, fit options matched from current fit parameters, injection features and
        /// machine learning features. The list can contain the same feature more than once.
        /// </summary>
        public override IEnumerable<Feature> GetUsedFeatures() {
            var features = new List<Feature>();
            var fitModelIdentifiers = VisibleAndHiddenSeriesModels.Select(s => s.SelectedKineticsFittingModelIdentifier).ToList();
            var affinityModelIdentifiers = VisibleAndHiddenSeriesModels.Select(s => s.SelectedAffinityFittingModelIdentifier).ToList();
            var usedFitModelIdentifiers = new List<string>();
            usedFitModelIdentifiers.AddRange(fitModelIdentifiers);
            usedFitModelIdentifiers.AddRange(affinityModelIdentifiers);

            // The dictionary maps features to model identifiers, so a feature is reported when its
            // identifier is used by any series.
            var fitModelFeatures = FitModelFeature.CreateFitModelFeatureToModelIdentifierDictionary()
                                                  .Where(kv => usedFitModelIdentifiers.Contains(kv.Value))
                                                  .Select(kv => kv.Key);

            features.AddRange(fitModelFeatures.Select(value => new FitModelFeature(value)));

            var fitModelSettings = new List<FitModel>();

            var kineticsFitModels = VisibleAndHiddenSeriesModels.Select(s => s.CurrentFitModelKinetics).ToList();
            fitModelSettings.AddRange(kineticsFitModels);

            var affinityFitModels = VisibleAndHiddenSeriesModels.Select(s => s.CurrentFitModelAffinity).ToList();
            fitModelSettings.AddRange(affinityFitModels);

            // Series without a current fit model contribute null entries, which are skipped here.
            foreach (var series in fitModelSettings.Where(f => f != null)) {
                foreach (var parameter in series.Settings.TemplateParameters) {
                    var fitModelIdentifier = series.Settings.Identifier;
                    var paramName = parameter.Name;
                    var fitOption = parameter.FitPublic.ToString();
                    var startValueExpression = parameter.StartValueExpression;

                    // Only the first mapping that matches this model, parameter, fit option and
                    // start value is reported per parameter.
                    var fitModelFitOption = FitModelFitOptionFeature.FitOptionFeatureToModelParametersMapping().FirstOrDefault(f => f.IsMatchingModelParameters(fitModelIdentifier, paramName, fitOption, startValueExpression));

                    if (fitModelFitOption != null) {
                        features.Add(new FitModelFitOptionFeature(fitModelFitOption.FitModelFitOptionFeatureValue));
                    }
                }
            }

            features.AddRange(GetUsedInjectionFeatures(VariableAndResponseInjections));

            GetUsedFeaturesMachineLearning(features);

            return features;
        }

        /// <summary>
        /// Each check adds a feature when the matching setting is on in either the chart or the
        /// thumbnails. QualityPredictionColumns can be added twice, once for the dashboard and
        /// assigned classifications and once for chosen result columns.
        /// </summary>
        private void GetUsedFeaturesMachineLearning(ICollection<Feature> usedFeatures) {
            if (AffinityRangeAllSeriesSettingsModel.ExtrapolateAffinityCurves || ThumbnailSettings.ExtrapolateAffinityCurves) {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.ExtrapolatedCurves));
            }

            if (AffinityRangeAllSeriesSettingsModel.ShowRmaxExpectedAndExtraCurves || ThumbnailSettings.ShowRmaxExpectedAndExtraCurves) {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.ExpectedRmaxCurves));
            }

            if (UseMachineLearning) {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.ClassificationPanel));
            }

            if (GuiState.ClassificationDashboardGuiState.IsVisible || VisibleAndHiddenSeriesModels.Any(s => s.MachineLearning.Classifications.AnyAssigned)) {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.QualityPredictionColumns));
            }

            // Any acceptance filter other than All counts as using quality prediction.
            if (VisibleAcceptanceState != VisibleAcceptanceState.All) {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.QualityPrediction));
            }

            if (ResultTableModel.ChosenColumns.OfType<MachineLearningResultColumn>().Any()) {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.QualityPredictionColumns));
            }
        }

        #endregion

        /// <summary>
        /// Pairs a built series with the entity stored in Entity.SeriesList so both can be assigned
        /// in the same order.
        /// </summary>
        private class SeriesAndEntity {
            public SeriesModel Series { get; set; }

            public SeriesEntity Entity { get; set; }

            /// <summary>
            /// A series is kept only when it has at least one curve, whether included or excluded.
            /// </summary>
            public bool IsValid() {
                return Series.TotalNoIncludedAndExcludedCurves > 0;
            }
        }
    }
}
