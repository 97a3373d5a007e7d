/*
 * Turns the report points of each curve into feature rows and boolean label rows for the binder
 * classifier. CalculateTrainingData and CalculatePredictData share CalculateData and differ only
 * in how labels are made and which samples are kept. Training labels come from the labels
 * provider's annotations, and samples marked SuperStoichiometric are excluded. Prediction keeps
 * every sample and gives it one placeholder label. Each kept sample yields fourteen features,
 * matching FeatureNames one to one, and SetLabelsProvider must be called before training data is
 * built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Exception = System.Exception;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders {
	internal class BlsDataBinderFormProvider : IBlsClassificationData {
		private IBlsLabelsProvider _model;
		private readonly BlsFeatureCalculationProvider _calculationProvider;

		/// <summary>
		/// The order must match the values appended in CalculateFeatures, so adding or moving a
		/// feature means changing both.
		/// </summary>
		public IReadOnlyList<string> FeatureNames => new List<string> {
			"Adjusted slope",
			"Norm stability early",
			"Norm adjusted stability early",
			"Diss slope",
			"Adjusted Diss slope",
			"Binding late - stability early",
			"Norm reference stability early",
			"Baseline difference",
			"Ass difference vs stability early",
			"Slope BE vs slope",
			"Drift baseline vs SE",
			"BL slope-BE slope vs BE",

			"Norm adjusted stability late",
			"Norm Slope BE" };

		/// <summary>
		/// The first name belongs to the Good/Poor label, followed by one name per active subclass
		/// in the same order CalculateLabels builds each row; the list is rebuilt on every read.
		/// </summary>
		public IReadOnlyList<string> LabelNames {
			get {
				var displayNames = new List<string> { "Binder prediction quality" };

				foreach (var type in AllActiveSubclasses()) {
					displayNames.Add(Table.BlsClassificationDisplayName.ToDisplayName(type));
				}

				return displayNames;
			}
		}


		internal BlsDataBinderFormProvider(BlsFeatureCalculationProvider calculationProvider) {
			_calculationProvider = calculationProvider;
		}

		public IReadOnlyList<BlsDataInputModel> CalculateTrainingData(List<IFeatureAndLabelDataProvider> dataProviders) {
			return CalculateData(dataProviders, CalculateLabels, ValidLabelForTraining);
		}

		public IReadOnlyList<BlsDataInputModel> CalculatePredictData(List<IFeatureAndLabelDataProvider> dataProviders) {
			return CalculateData(dataProviders, PredictLabels, ValidLabelForPrediction);
		}
		/// <summary>
		/// The single placeholder value lets every prediction sample pass the labels.Any() check in
		/// CalculateData.
		/// </summary>
		private List<bool> PredictLabels(IKey key) => new List<bool>() { false };

		private IReadOnlyList<BlsDataInputModel> CalculateData(
			List<IFeatureAndLabelDataProvider> dataProviders,
			Func<IKey, List<bool>> labelFunction,
			Func<IKey, bool> validLabelFunction) {

			// The report points of all providers go through SampleReportPoints with the
			// binding-early name, and only the sets whose key passes the label filter remain.
			var filtered =
				BlsFeatureCalculationProvider.SampleReportPoints(BlsFeatureCalculationProvider.AnalysisReportPoints(dataProviders), "Analyte binding early")
					.Where(s => validLabelFunction(s.Key))
					.ToList();

			var resultList = new List<BlsDataInputModel>();

			foreach (var set in filtered) {
				var dataSerie = CalculateFeatures(set.ReportPoints, set.Curve, set.NextCurveReportPoints);
				var labels = labelFunction(set.Key);


				// A sample with no features or no labels is dropped, which is how an empty list
				// from CalculateLabels keeps unannotated curves out of training.
				if (dataSerie.Any() && labels.Any()) {
					resultList.Add(new BlsDataInputModel(set.RunName, set.Key.AsString(), dataSerie, labels));
				}
			}

			return resultList;
		}

		private List<bool> CalculateLabels(IKey key) {
			var isBinder = _model.GetAnnotation(key);

			// Only Good or Poor annotations produce labels; any other value yields an empty list.
			if (isBinder != BlsCurveShape.Good && isBinder != BlsCurveShape.Poor)
				return new List<bool>();

			var annotation = new List<bool>();

			// Example: with active subclasses [A, B] and a Good curve classified as B, the row is
			// [true, false, true].
			annotation.Add(isBinder == BlsCurveShape.Good);

			var allClassifications = AllActiveSubclasses();

			var otherAnnotations = new List<bool>();
			var usedClassifications = _model.GetClassifications(key);

			foreach (var classification in allClassifications) {
				otherAnnotations.Add(usedClassifications.Contains(classification));
			}

			annotation.AddRange(otherAnnotations);

			return annotation;
		}

		private bool ValidLabelForTraining(IKey key) {
			var used = _model.GetClassifications(key);
			// A sample carrying SuperStoichiometric is left out of training, whatever its other
			// classifications.
			return !used.Contains(BlsClassificationTypes.SuperStoichiometric);
		}

		private bool ValidLabelForPrediction(IKey key) => true;


		private static List<BlsClassificationTypes> AllActiveSubclasses() {
			var result = BlsMachineLearningFactory.AllClassesToTrainExceptDominatingClasses();
			// Binder is removed here, leaving only the subclasses that follow the Good/Poor label
			// in each row.
			result.Remove(BlsClassificationTypes.Binder);

			return result;
		}

		/// <summary>
		/// Every path appends exactly one value per feature, fourteen in FeatureNames order, so
		/// every row has the same width.
		/// </summary>
		private List<float> CalculateFeatures(ReportPoints reportPoints, ICurveModel curve, ReportPoints nextCurveReportPoints) {
			var outcome = new List<float>();

			var ADS = _calculationProvider.AdjustedNormalizedSlope(reportPoints, "Analyte binding early", "Analyte binding late");
			outcome.Add(ADS);

			var NS = BlsFeatureCalculationProvider.RelativeNormalizedClamped(reportPoints, "Analyte stability early", "Analyte binding early");
			outcome.Add(NS);

			var NAS = _calculationProvider.AdjustedNormalizedClamped(reportPoints, "Analyte stability early", "Analyte binding early");
			outcome.Add(NAS);

			var DS = BlsFeatureCalculationProvider.CalculateSlopeAndSubtractBaseline(reportPoints, "Analyte stability early", "Analyte stability late");
			outcome.Add(DS);

			var ADDS = _calculationProvider.AdjustedNormalizedSlope(reportPoints, "Analyte stability early", "Analyte stability late");
			outcome.Add(ADDS);

			var responseLastBinding = BlsFeatureCalculationProvider.GetResponse(reportPoints, "Analyte binding late");

			var responseStabilityEarly = BlsFeatureCalculationProvider.GetResponse(reportPoints, "Analyte stability early");
			outcome.Add(responseLastBinding - responseStabilityEarly);

			var BTR = _calculationProvider.CalculateBindingToReference(curve, "Analyte stability early");

			// A missing reference value becomes NaN, while a missing baseline shift below becomes
			// 0.
			if (BTR != null) {
				outcome.Add((float)BTR);
			}
			else {
				outcome.Add(float.NaN);
			}


			var shift = BlsFeatureCalculationProvider.CalculateBaselineShift(reportPoints,nextCurveReportPoints);

			if (shift != null) {
				outcome.Add((float)shift);
			}
			else {
				outcome.Add(0);
			}

			outcome.Add(_calculationProvider.CalculateAssDifferenceVsStabilityEarly(reportPoints));

			var blsl = BlsFeatureCalculationProvider.GetReportPointSlope(reportPoints, "Analyte binding early");
			var bls = BlsFeatureCalculationProvider.CalculateSlope(reportPoints, "Analyte binding early", "Analyte binding late");

			outcome.Add(
				BlsFeatureCalculationProvider.NormalizeClampedValue(blsl, bls, 0.0001));

			var dcise = BlsFeatureCalculationProvider.DriftCompensationInStabilityEarly(reportPoints,
				"Analyte baseline",
				"Analyte stability early",
				"Analyte binding early");

			outcome.Add(dcise);

			// blsl and blel are the slopes read at binding early and binding late; their
			// difference, and blsl on its own, are each normalized by the binding-early response.
			var blel = BlsFeatureCalculationProvider.GetReportPointSlope(reportPoints, "Analyte binding late");

			var responseBindingEarly = BlsFeatureCalculationProvider.GetResponse(reportPoints, "Analyte binding early");

			outcome.Add(
				BlsFeatureCalculationProvider.NormalizeClampedValue(blel - blsl, responseBindingEarly, 0.1)
			);

			var NADS = _calculationProvider.AdjustedNormalizedClamped(reportPoints, "Analyte stability late", "Analyte binding early");

			outcome.Add(NADS);

			outcome.Add(
				BlsFeatureCalculationProvider.NormalizeClampedValue(blsl, responseBindingEarly, 0.1)
			);

			return outcome;
		}

		/// <summary>
		/// Needed before CalculateTrainingData, whose label and filter functions read this
		/// provider; the prediction path never uses it.
		/// </summary>
		public void SetLabelsProvider(IBlsLabelsProvider provider) {
			_model = provider;
		}
	}
}
