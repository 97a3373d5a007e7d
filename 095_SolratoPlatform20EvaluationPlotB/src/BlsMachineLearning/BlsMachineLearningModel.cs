/*
 * Keeps the machine-learning classification state for a binding level screen plot. The state is
 * stored in an entity and mirrored in a dictionary keyed by curve. Predict runs every classifier
 * over the active curves, which are the non-control curves at or above their boundary level. It
 * then rebuilds all stored classifications: each curve gets a probability from the binder and
 * super-stoichiometric classifiers, a shape annotation from the 0.2/0.8 limits, and the
 * classification types scoring above 0.5. Curves below the cut line get an Na entry. User edits go
 * through SetClassification and SetAnnotation. Baseline shift and binding-to-reference values are
 * cached per curve until UpdateCalculations clears them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.MachineLearning.Api.Interfaces;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.AxisHandling;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning {
    public class BlsMachineLearningModel : IMachineLearningModel, IBlsLabelsProvider, IChainedClassifier {
        /// <summary>
        /// Computed once, when the type is first used, from the version supported for the binding
        /// level screen application type.
        /// </summary>
        public static int SupportedApplicationVersion { get; } =
            MachineLearningApplicationVersionSupportProvider.GetSupportedApplicationVersion(
                MachineLearningPredictionModelApplicationType.BindingLevelScreen);

        /// <summary>
        /// List order matters: Train and Predict await the classifiers one after another in this
        /// order, and GetProbabilityAfterPredict uses the first entry as the gate for whether a
        /// curve has been predicted at all.
        /// </summary>
        private readonly List<IBlsClassifier> _classifiers;
        /// <summary>
        /// Supplies the curves of the plot (GetAllCurves) and of the whole run (GetAllCurvesInRun);
        /// the curve lists below are queried from it again on every access.
        /// </summary>
        private readonly IMachineLearningCurves _curvesProvider;

        //The upper and lower limit define the area where the machine learning algorithm is unsure of what shape the sensogram
        //has.
        private readonly float LowerUncertainLimit = 0.2f;
        /// <summary>
        /// Annotation uses these limits inclusively: a probability of 0.8 or more is Good, 0.2 or
        /// less is Poor, and anything in between is Uncertain.
        /// </summary>
        private readonly float UpperUncertainLimit = 0.8f;
        private VariableAndResponseInjectionProvider _variableAndResponseInjectionProvider;
        private BlsMachineLearningEntity _entity;
        /// <summary>
        /// Rebuilt from _entity.BlsClassifications by FromEntityToClassification after every add or
        /// clear, so it always reflects the entity's list; keys are StringKey values made from each
        /// entry's CurveId.
        /// </summary>
        private Dictionary<IKey, BlsClassificationModel> _curveClassificationsMap;
        /// <summary>
        /// Cache of binding-to-reference results per curve key; null results are cached too, and
        /// only UpdateCalculations empties it.
        /// </summary>
        private readonly Dictionary<IKey, float?> _bindingToReferenceMap;
        /// <summary>
        /// Cache of baseline shift results per curve key, kept and cleared the same way as the
        /// binding-to-reference cache.
        /// </summary>
        private readonly Dictionary<IKey, float?> _baselineShiftMap;
        private readonly ChainedProgress _chainedProgress;
        private readonly ITrainInputProvider _binderTrainInputProvider;
        private readonly ITrainInputProvider _superStoichiometricTrainInputProvider;
        private readonly IModelProvider _binderModelProvider;
        private readonly IModelProvider _superStoichiometricModelProvider;
        private BlsFeatureCalculationProvider _featureCalculationProvider;
        private readonly IBoundaryLevelProvider _boundaryLevelProvider;
        /// <summary>
        /// Joins the solution text and the ligand text in CurveNameForCaption.
        /// </summary>
        internal const string DisplayTextSeparator = "; ";

        /// <summary>
        /// Recomputed on each access. A non-control curve counts as active when its adjusted
        /// response or boundary level is missing or the boundary is NaN, or when the adjusted
        /// response reaches the boundary. For example, a boundary of 5 with an adjusted response of
        /// 5 is active, and 4.9 is not.
        /// </summary>
        private List<ICurveModel> ActiveCurves {
            get {
                var activeCurves = new List<ICurveModel>();

                foreach (var curve in _curvesProvider.GetAllCurves().Where(c => !IsControlCurve(c))) {
                    var adjustedResponse = _boundaryLevelProvider.AdjustedResponse(curve);
                    var boundaryLevel = _boundaryLevelProvider.BoundaryLevel(curve);

                    // A curve without a usable boundary cannot be judged against the cut line, so
                    // it is kept and handed to the classifiers.
                    if (!adjustedResponse.HasValue || !boundaryLevel.HasValue || double.IsNaN(boundaryLevel.Value)) {
                        activeCurves.Add(curve);
                    } else {
                        if (adjustedResponse.Value >= boundaryLevel.Value) {
                            activeCurves.Add(curve);
                        }
                    }
                }

                return activeCurves;
            }
        }

        /// <summary>
        /// Holds non-control curves whose adjusted response is strictly below a non-null boundary.
        /// A null response or a NaN boundary makes the lifted comparison false, so apart from a NaN
        /// adjusted response every non-control curve lands in exactly one of this list and
        /// ActiveCurves.
        /// </summary>
        private List<ICurveModel> CurvesBelowCutLine {
            get {
                var belowCutLine = new List<ICurveModel>();
                foreach (var curve in _curvesProvider.GetAllCurves().Where(c => !IsControlCurve(c))) {
                    var boundaryLevel = _boundaryLevelProvider.BoundaryLevel(curve);
                    if (boundaryLevel != null) {
                        var adjustedResponce = _boundaryLevelProvider.AdjustedResponse(curve);
                        if (adjustedResponce < boundaryLevel) {
                            belowCutLine.Add(curve);
                        }
                    }
                }

                return belowCutLine;
            }
        }

        /// <summary>
        /// Write-only; the handler is passed straight to the feature calculation provider, which
        /// uses it when computing curve features.
        /// </summary>
        public CurveAdjustmentModelHandler CurveAdjustmentModelHandler {
            set { _featureCalculationProvider.CurveAdjustmentModelHandler = value; }
        }

        public PlotSensorgramChartSettingsModel PlotSensorgramChartSettingsModel { get; }
        public IMachineLearningCallback Callback { get; set; }

        public bool IsBlankAdjustmentsActive {
            get { return _featureCalculationProvider.BlankAdjustmentsActive; }
        }

        /// <summary>
        /// True as soon as any one classifier needs training data to predict.
        /// </summary>
        public bool IsTrainingDataRequiredForPrediction {
            get { return _classifiers.Any(c => c.IsTrainingDataRequiredForPrediction); }
        }

        public BlsMachineLearningModel(BlsMachineLearningEntity entity, List<IBlsClassifier> classifiers,
            IMachineLearningCurves curvesProvider, VariableAndResponseInjectionProvider variableAndResponseInjectionProvider,
            ChainedProgress chainedProgress, ITrainInputProvider binderTrainInputProvider, ITrainInputProvider superStoichiometricTrainInputProvider,
            IModelProvider binderModelProvider, IModelProvider superStoichiometricModelProvider,
            PlotSensorgramChartSettingsModel plotSensorgramChartSettingsModel, IBoundaryLevelProvider boundaryLevelProvider,
            BlsFeatureCalculationProvider featureCalculationProvider) {
            _entity = entity;
            _classifiers = classifiers;
            _curvesProvider = curvesProvider;

            // Builds the lookup map right away; at this point it only needs _entity, which is
            // already set.
            FromEntityToClassification(entity);

            _variableAndResponseInjectionProvider = variableAndResponseInjectionProvider;

            PlotSensorgramChartSettingsModel = plotSensorgramChartSettingsModel;
            _boundaryLevelProvider = boundaryLevelProvider;
            _chainedProgress = chainedProgress;
            _binderTrainInputProvider = binderTrainInputProvider;
            _superStoichiometricTrainInputProvider = superStoichiometricTrainInputProvider;
            _binderModelProvider = binderModelProvider;
            _superStoichiometricModelProvider = superStoichiometricModelProvider;

            _featureCalculationProvider = featureCalculationProvider;
            _bindingToReferenceMap = new Dictionary<IKey, float?>();
            _baselineShiftMap = new Dictionary<IKey, float?>();
        }

        /// <summary>
        /// Adding to the entity and then rebuilding the whole map keeps the two in step. Each add
        /// costs a pass over all stored classifications.
        /// </summary>
        private void AddClassification(BlsClassificationModel model) {
            _entity.BlsClassifications.Add(model.Entity);
            FromEntityToClassification(_entity);
        }

        private void ClearClassifications() {
            _entity.BlsClassifications.Clear();
            FromEntityToClassification(_entity);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two entity entries share a CurveId. The paths
        /// in this class clear everything before bulk adds, or add only for keys not yet in the
        /// map.
        /// </summary>
        private void FromEntityToClassification(BlsMachineLearningEntity entity) {
            _curveClassificationsMap = new Dictionary<IKey, BlsClassificationModel>();
            foreach (var classificationEntity in entity.BlsClassifications) {
                _curveClassificationsMap.Add(new StringKey(classificationEntity.CurveId), new BlsClassificationModel(classificationEntity));
            }
        }

        /// <summary>
        /// With no active curves, it returns NotAllPredicted with an empty change set, and no
        /// classifier runs and stored classifications stay as they are. Otherwise the classifiers
        /// predict in list order, the classifications are rebuilt, and the callback is told to
        /// refresh the column. A single Classification change is recorded against the first active
        /// curve.
        /// </summary>
        public async Task<PredictResults> Predict() {
            var changes = new MachineLearningChanges();
            if (!ActiveCurves.Any()) {
                return PredictResults.NotAllPredicted(changes);
            }

            foreach (var classifier in _classifiers) {
                await classifier.Predict(ActiveCurves);
            }

            var allAssigned = AssignClassifications();

            Callback?.UpdateMachineLearningColumn(this, true);
            changes.AddChange(ActiveCurves.First(), MachineLearningChangeType.Classification);
            return new PredictResults(allAssigned, changes);
        }

        /// <summary>
        /// Clears every stored classification first, so manual annotations and classifications are
        /// replaced by the new results. An active curve with no probability gets no entry and makes
        /// the result false. Below-cut-line curves are then added as Na, and control curves end up
        /// with no entry at all.
        /// </summary>
        private bool AssignClassifications() {
            ClearClassifications();
            var allAssigned = true;

            foreach (var activeCurvesKey in ActiveCurves.Select(c => c.CurveKey)) {
                var probability = GetProbabilityAfterPredict(activeCurvesKey);
                if (probability != null) {
                    var model = new BlsClassificationModel(BlsClassificationModel.CreateDefaultEntity()) {
                        CurveId = new StringKey(activeCurvesKey.ToString()),
                        Prediction = probability.Value,
                        Annotation = GetAnnotationAfterPredict(activeCurvesKey),
                        Classifications = GetClassificationsAfterPredict(activeCurvesKey)
                    };

                    AddClassification(model);
                } else {
                    allAssigned = false;
                }
            }

            AssignNotApplicable();

            return allAssigned;
        }

        /// <summary>
        /// Na entries carry a null prediction and no classification types, so GetProbability
        /// returns null for them and GetClassifications returns an empty list.
        /// </summary>
        private void AssignNotApplicable() {
            foreach (var activeCurvesKey in CurvesBelowCutLine.Select(c => c.CurveKey)) {
                var model = new BlsClassificationModel(BlsClassificationModel.CreateDefaultEntity()) {
                    CurveId = new StringKey(activeCurvesKey.ToString()),
                    Prediction = null,
                    Annotation = BlsCurveShape.Na,
                    Classifications = new List<BlsClassificationTypes>()
                };

                AddClassification(model);
            }
        }

        /// <summary>
        /// Returns null when there are no classifiers or the first classifier has no probability
        /// for the key. A super-stoichiometric probability above 0.5 is inverted, so 0.9 gives 0.1
        /// (Poor) and 0.7 gives 0.3 (Uncertain). Otherwise the binder probability is returned,
        /// which may itself be null.
        /// </summary>
        public float? GetProbabilityAfterPredict(IKey key) {
            if (!_classifiers.Any()) {
                return null;
            }
            var predictionWithoutClassifiers = _classifiers.First().GetProbability(key);
            if (predictionWithoutClassifiers == null) {
                return null;
            }

            // GetPredictedProbability throws if no classifier of the requested type exists, so
            // this path needs a super-stoichiometric classifier, and the fallback path needs a
            // binder one.
            var superStoichiometricProb = GetPredictedProbability(BlsClassificationTypes.SuperStoichiometric, key);
            if (superStoichiometricProb != null && superStoichiometricProb > 0.5) {
                return 1f - superStoichiometricProb.Value;
            }

            return GetPredictedProbability(BlsClassificationTypes.Binder, key);
        }



        /// <summary>
        /// A missing probability gives Uncertain rather than None, so a curve with an entry always
        /// has a shape; for example, 0.85 gives Good and 0.15 gives Poor.
        /// </summary>
        private BlsCurveShape GetAnnotationAfterPredict(IKey key) {
            var probability = GetProbabilityAfterPredict(key);
            if (probability == null) {
                return BlsCurveShape.Uncertain;
            }

            if (probability.Value >= UpperUncertainLimit) {
                return BlsCurveShape.Good;
            }

            if (probability.Value <= LowerUncertainLimit) {
                return BlsCurveShape.Poor;
            }

            return BlsCurveShape.Uncertain;
        }

        /// <summary>
        /// Every classifier whose type is not None and whose probability is above 0.5 adds its
        /// type; null probabilities compare false and add nothing. If none qualify and the curve is
        /// Poor, the single most likely type is added instead. For example, probabilities of 0.3
        /// and 0.45 add the 0.45 type.
        /// </summary>
        private List<BlsClassificationTypes> GetClassificationsAfterPredict(IKey key) {
            var classifications = new List<BlsClassificationTypes>();

            var nonNoneClassifiers = _classifiers.Where(c => c.ClassifierType != BlsClassificationTypes.None);
            foreach (var classifier in nonNoneClassifiers) {
                var proba = classifier.GetProbability(key);
                const float threshold = 0.5f;
                if (proba > threshold) {
                    classifications.Add(classifier.ClassifierType);
                }
            }

            if (!classifications.Any() && GetAnnotationAfterPredict(key) == BlsCurveShape.Poor) {
                var classificationWithLargestProbability = GetClassificationWithLargestProbability(key);
                if (classificationWithLargestProbability != BlsClassificationTypes.NoClassification) {
                    classifications.Add(classificationWithLargestProbability);
                }
            }

            return classifications;
        }

        /// <summary>
        /// Uses a strict greater-than comparison, so on a tie the classifier that comes first keeps
        /// the result. Returns NoClassification when no qualifying classifier has a probability for
        /// the key.
        /// </summary>
        private BlsClassificationTypes GetClassificationWithLargestProbability(IKey key) {
            var largestProb = float.MinValue;
            var typeOfLargestProb = BlsClassificationTypes.NoClassification;

            var nonNoneClassifiers = _classifiers.Where(c => c.ClassifierType != BlsClassificationTypes.None);
            foreach (var classifier in nonNoneClassifiers) {
                var proba = classifier.GetProbability(key);
                if (proba != null && proba.Value > largestProb) {
                    largestProb = proba.Value;
                    typeOfLargestProb = classifier.ClassifierType;
                }
            }

            return typeOfLargestProb;
        }


        /// <summary>
        /// First with a predicate throws InvalidOperationException when no classifier has the given
        /// type.
        /// </summary>
        private float? GetPredictedProbability(BlsClassificationTypes type, IKey key) => _classifiers.First(c => c.ClassifierType.Equals(type)).GetProbability(key);

        /// <summary>
        /// Reads the stored prediction, not the live classifier output; returns null for unknown
        /// keys and for Na entries.
        /// </summary>
        public float? GetProbability(IKey key) {
            if (!_curveClassificationsMap.ContainsKey(key)) {
                return null;
            }

            return _curveClassificationsMap[key].Prediction;
        }

        private bool GetClassification(BlsClassificationTypes type, IKey key) {
            return GetClassifications(key).Any(c => c == type);
        }

        /// <summary>
        /// Unknown keys yield a new empty list, so callers never receive null.
        /// </summary>
        public IReadOnlyList<BlsClassificationTypes> GetClassifications(IKey key) {
            if (!_curveClassificationsMap.ContainsKey(key)) {
                IReadOnlyList<BlsClassificationTypes> list = new List<BlsClassificationTypes>();
                return list;
            }

            return _curveClassificationsMap[key].Classifications;
        }

        /// <summary>
        /// As with LINQ All, an empty key list returns true; AnyHaveClassification returns false
        /// for it.
        /// </summary>
        public bool AllHaveClassification(BlsClassificationTypes type, IReadOnlyList<IKey> keys) {
            return keys.All(k => GetClassification(type, k));
        }

        public bool AnyHaveClassification(BlsClassificationTypes type, IReadOnlyList<IKey> keys) {
            return keys.Any(k => GetClassification(type, k));
        }

        public bool AllHaveAnnotations(BlsCurveShape shape, IReadOnlyList<IKey> keys) {
            return keys.All(k => GetAnnotation(k) == shape);
        }

        public bool AnyHaveAnnotations(BlsCurveShape shape, IReadOnlyList<IKey> keys) {
            return keys.Any(k => GetAnnotation(k) == shape);
        }

        public void SetClassification(bool value, BlsClassificationTypes classificationType, List<IKey> keys) {
            keys.ForEach(k => SetClassification(value, classificationType, k));
        }

        /// <summary>
        /// For an existing entry, false removes the type and true adds it only if it is absent, so
        /// types never repeat. For a curve with no entry, false does nothing and true creates an
        /// entry with annotation None and just this type.
        /// </summary>
        private void SetClassification(bool value, BlsClassificationTypes classificationType, IKey key) {
            var model = GetClassificationModel(key);
            if (model != null) {
                if (!value) {
                    model.Remove(classificationType);
                }

                if (!model.Classifications.Contains(classificationType) && value) {
                    model.Add(classificationType);
                }

                return;
            }

            if (!value) {
                return;
            }

            model = new BlsClassificationModel(BlsClassificationModel.CreateDefaultEntity()) {
                CurveId = key,
                Classifications = new List<BlsClassificationTypes>() { classificationType },
                Annotation = BlsCurveShape.None
            };

            AddClassification(model);
        }

        private BlsClassificationModel GetClassificationModel(IKey key) {
            if (!_curveClassificationsMap.ContainsKey(key)) {
                return null;
            }

            return _curveClassificationsMap[key];
        }

        /// <summary>
        /// Updates the existing entry in place, or creates one whose only set values are the curve
        /// id and the annotation, leaving the rest at the default entity's values.
        /// </summary>
        public void SetAnnotation(BlsCurveShape annotation, IKey key) {
            var model = GetClassificationModel(key);
            if (model != null) {
                model.Annotation = annotation;
                return;
            }

            model = new BlsClassificationModel(BlsClassificationModel.CreateDefaultEntity()) {
                CurveId = key,
                Annotation = annotation
            };

            AddClassification(model);
        }

        public void SetAnnotations(BlsCurveShape annotation, List<IKey> keys) {
            foreach (var key in keys) {
                SetAnnotation(annotation, key);
            }
        }

        /// <summary>
        /// A curve without an entry reads as None, the same value used for a mixed selection below.
        /// </summary>
        public BlsCurveShape GetAnnotation(IKey key) {
            if (!_curveClassificationsMap.ContainsKey(key)) {
                return BlsCurveShape.None;
            }

            return _curveClassificationsMap[key].Annotation;
        }

        /// <summary>
        /// Returns the shared annotation only when every key has the same one; mixed keys give
        /// None. An empty list gives a distinct count of 0 and also returns None, so First is never
        /// reached on it.
        /// </summary>
        public BlsCurveShape GetAnnotation(List<IKey> keys) {
            if (keys.Select(GetAnnotation).Distinct().Count() != 1) {
                return BlsCurveShape.None;
            }

            return GetAnnotation(keys.First());
        }

        /// <summary>
        /// Lists every enum value except the two placeholder values None and NoClassification; a
        /// new list is built on each access.
        /// </summary>
        public List<BlsClassificationTypes> AvailableClassifications => Enum.GetValues(typeof(BlsClassificationTypes)).Cast<BlsClassificationTypes>()
            .Where(a => a != BlsClassificationTypes.None && a != BlsClassificationTypes.NoClassification).ToList();

        /// <summary>
        /// Joins the non-empty solution text and ligand text with "; ". For example, "S1" and "L1"
        /// give "S1; L1", and only "L1" gives "L1". A null curve or missing provider gives an empty
        /// string.
        /// </summary>
        public string CurveNameForCaption(ICurveModel model) {
            if (model == null || _variableAndResponseInjectionProvider == null)
                return string.Empty;

            var displayText = new StringBuilder();
            var solutionString = _variableAndResponseInjectionProvider.ResponseInjection(model.Injections).SolutionFromTypePatternConcatenateSubInjections();
            if (!string.IsNullOrEmpty(solutionString)) {
                if (displayText.Length > 0)
                    displayText.Append(DisplayTextSeparator);

                displayText.Append(solutionString);
            }

            var ligandString = _variableAndResponseInjectionProvider.LigandNameOfSelectedResponseInjection(model.LigandModel);
            if (!string.IsNullOrEmpty(ligandString)) {
                if (displayText.Length > 0)
                    displayText.Append(DisplayTextSeparator);

                displayText.Append(ligandString);
            }

            return displayText.ToString();
        }

        /// <summary>
        /// The remaining flags read and write straight through to the entity or the chart settings
        /// model, so changes persist with them.
        /// </summary>
        public bool IsMachineLearningSupportEnabled => _entity.MachineLearningSettingsEntity.UseMachineLearning;

        public bool ShowReferenceCurves {
            get => _entity.ShowReferenceCurves;
            set => _entity.ShowReferenceCurves = value;
        }

        public bool ShowGhostCurves {
            get => _entity.ShowGhostCurves;
            set => _entity.ShowGhostCurves = value;
        }

        public bool ShowAdjustedCurves {
            get => PlotSensorgramChartSettingsModel.ShowAdjustedCurves;
            set => PlotSensorgramChartSettingsModel.ShowAdjustedCurves = value;
        }

        /// <summary>
        /// Only the machine-learning settings are filled in; every other member of the entity keeps
        /// its default value.
        /// </summary>
        public static BlsMachineLearningEntity CreateDefaultEntity() {
            var defaultEntity = new BlsMachineLearningEntity() {
                MachineLearningSettingsEntity = MachineLearningSettingsModel.CreateDefaultEntity(),
            };
            return defaultEntity;
        }

        /// <summary>
        /// Among all curves in the run on the same flow cell and flow channel that have an analyte
        /// baseline, it picks the earliest one whose cycle number is strictly greater than the
        /// given one. Cycles 3, 5 and 8 with cycle 5 yield the curve of cycle 8; null if there is
        /// none.
        /// </summary>
        private ICurveModel GetNextCurve(short cycle, FlowCellType flowCell, short flowChannel)
        {
            var curves = _curvesProvider.GetAllCurvesInRun()
                .Where(c=>
                {
                    if (c.CurveOrigin.FlowCell.Equals(flowCell))
                    {
                        if (c.CurveOrigin.FlowChannel.Equals(flowChannel))
                            return BlsFeatureCalculationProvider.DoesAnalyteBaselineExist(c.ReportPoints);
                    }
                    return false;
                })
                .OrderBy(c => c.CurveOrigin.CycleNumber);        
            return curves.FirstOrDefault(c => c.CurveOrigin.CycleNumber > cycle);                    
        }

        /// <summary>
        /// Compares this curve's report points with those of the next qualifying cycle. With no
        /// later cycle the shift is 0. Each result, including null, is cached by curve key until
        /// UpdateCalculations.
        /// </summary>
        public float? CalculateBaselineShift(ICurveModel curve)
        {
            if (_baselineShiftMap.ContainsKey(curve.CurveKey)) {
                return _baselineShiftMap[curve.CurveKey];
            }

            var nextCycleCurve = GetNextCurve(curve.CurveOrigin.CycleNumber, curve.CurveOrigin.FlowCell, curve.CurveOrigin.FlowChannel);
            var result = nextCycleCurve == null
                ? 0
                : BlsFeatureCalculationProvider.CalculateBaselineShift(curve.ReportPoints, nextCycleCurve.ReportPoints);

            _baselineShiftMap.Add(curve.CurveKey, result);
            return result;
        }

        public float? CalculateAdjustedBindingToReference(ICurveModel curve)
        {
            if (_bindingToReferenceMap.ContainsKey(curve.CurveKey))
            {
                return _bindingToReferenceMap[curve.CurveKey];
            }

            // The provider computes the value with the "Analyte stability early" argument, and the
            // result is cached like the baseline shift.
            var result = _featureCalculationProvider.CalculateBindingToReference(curve, "Analyte stability early");

            _bindingToReferenceMap.Add(curve.CurveKey, result);
            return result;
        }

        /// <summary>
        /// Clears both caches, so the next request for each curve recomputes from current report
        /// points and adjustments.
        /// </summary>
        public void UpdateCalculations()
        {
            _baselineShiftMap.Clear();            
            _bindingToReferenceMap.Clear();
        }

        /// <summary>
        /// Each classifier trains in turn on the current active curves; control and below-cut-line
        /// curves are left out.
        /// </summary>
        public async Task Train() {
            foreach (var classifier in _classifiers) {
                await classifier.Train(ActiveCurves);
            }
        }

        /// <summary>
        /// Looks only at the analyte injection with index 0. Any control type other than None for
        /// sub-injection A marks the curve as a control, which is then left out of training,
        /// prediction and the Na pass.
        /// </summary>
        public static bool IsControlCurve(ICurveModel curve) {
            var model = new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 0);
            if (curve.Injections.GetInjectionModel(model).ControlTypeFromTypePattern(NamedSubInjectionType.A) ==
                ControlDataModelType.None) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Progress reports go through the shared chained progress object to the given handler.
        /// </summary>
        public void AssignProgressHandler(Action<double> handler) => _chainedProgress.AssignHandler(handler);

        /// <summary>
        /// Expects at least two entries: index 0 feeds the binder provider and index 1 the
        /// super-stoichiometric provider. A shorter list throws on indexing.
        /// </summary>
        public void AssignTrainingDataByteArrays(IReadOnlyList<IReadOnlyList<byte[]>> trainingDataByteArrays) {
            _binderTrainInputProvider.AssignByteArrays(trainingDataByteArrays[0]);
            _superStoichiometricTrainInputProvider.AssignByteArrays(trainingDataByteArrays[1]);
        }

        /// <summary>
        /// Uses the same order: index 0 for binder, index 1 for super-stoichiometric.
        /// </summary>
        public void AssignModelByteArrays(IReadOnlyList<byte[]> modelByteArrays) {
            _binderModelProvider.AssignByteArray(modelByteArrays[0]);
            _superStoichiometricModelProvider.AssignByteArray(modelByteArrays[1]);
        }

        /// <summary>
        /// Returns both pairs in the binder-first order, so the output can be passed back into the
        /// two Assign methods unchanged.
        /// </summary>
        public (IReadOnlyList<byte[]> TrainingDataByteArrays, IReadOnlyList<byte[]> ModelByteArrays) CreateByteArrays() =>
            (new[] {
                    _binderTrainInputProvider.ToLastByteArray(),
                    _superStoichiometricTrainInputProvider.ToLastByteArray()
                },
                new [] {
                    _binderModelProvider.ToByteArray(),
                    _superStoichiometricModelProvider.ToByteArray()
                });
    }
}
