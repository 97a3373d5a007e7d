/*
 * Works out which features an evaluation method uses from a template that is handed in beforehand
 * through SetEvaluationTemplateForNextUsedFeaturesRequest. When GetUsedFeatures is called, it
 * walks the template's evaluation items and type-tests each one. Each match goes to a per-type
 * helper that turns the item's settings into Feature objects. The sensorgram, plot,
 * kinetics/affinity and concentration helpers also share the dual-injection check, and
 * kinetics/affinity is further split into fit model, fit option, display and machine learning
 * checks. Report point definitions from the injected generator add a final batch. The template is
 * one-shot state: it must be set before each call, and a successful call clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning;
using Solrato.Platform20.Evaluation.ConcentrationBusiness.Template;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.HomeBusiness.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.MainBusiness.Models
{
    /// <summary>
    /// Extracts used features from an evaluation method.
    /// </summary>
    public class EvaluationMethodFeatureChecker : IFeatureOwner
    {
        /// <summary>
        /// Source of the report point definitions whose dual features are added once per
        /// GetUsedFeatures call, independent of the evaluation items.
        /// </summary>
        private readonly IReportPointGenerator _reportPointGenerator;
        /// <summary>
        /// Template consumed by the next GetUsedFeatures call; null means none is pending, which
        /// makes that call throw.
        /// </summary>
        private EvaluationTemplateModel _evaluationTemplateModel;

        /// <summary>
        /// ctor requests report point generator.
        /// </summary>
        /// <param name="reportPointGenerator"></param>
        public EvaluationMethodFeatureChecker(IReportPointGenerator reportPointGenerator)
        {
            _reportPointGenerator = reportPointGenerator;
        }

        /// <summary>
        /// Sets the evaluation template for which the next GetUsedFeatures request will be called.
        /// </summary>
        /// <param name="evaluationTemplateModel"></param>
        public void SetEvaluationTemplateForNextUsedFeaturesRequest(EvaluationTemplateModel evaluationTemplateModel)
        {
            _evaluationTemplateModel = evaluationTemplateModel;
        }

        /// <summary>
        /// returns the list of used features based on the current evaluation method.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Feature> GetUsedFeatures()
        {
            // Features are appended in item order with no deduplication, so two plot items both
            // grouped channel by channel give two grouping features.
            var usedFeatures = new List<Feature>();

            // Fires when GetUsedFeatures is called without a template being set first, or a second
            // time after the previous successful call cleared it.
            if (null == _evaluationTemplateModel)
            {
                throw new InvalidOperationException("The current evaluation method data is null.");
            }

            // An empty template returns an empty list at once, so the report point dual features
            // are not added and the field is left set.
            if (null != _evaluationTemplateModel as EmptyEvaluationTemplateModel)
            {
                return usedFeatures;
            }

            foreach (var evaluationTemplateModel in _evaluationTemplateModel.EvaluationItems)
            {
                // The type tests are separate ifs rather than else-ifs, so an item that is an
                // instance of more than one of these types gets features from each matching
                // helper.
                SensorgramTemplateModel sensorgramTemplateModel = evaluationTemplateModel as SensorgramTemplateModel;
                if (null != sensorgramTemplateModel)
                {
                    usedFeatures.AddRange(GetUsedSensorgramFeatures(sensorgramTemplateModel));
                }

                PlotTemplateModel plotTemplateModel = evaluationTemplateModel as PlotTemplateModel;
                if (null != plotTemplateModel)
                {
                    usedFeatures.AddRange(GetUsedPlotFeatures(plotTemplateModel));
                }

                KineticsAffinityTemplateModel kineticsAffinityTemplateModel = evaluationTemplateModel as KineticsAffinityTemplateModel;
                if (null != kineticsAffinityTemplateModel)
                {
                    usedFeatures.AddRange(GetUsedKineticsAffinityFeatures(kineticsAffinityTemplateModel));
                }

                ConcentrationTemplateModel concentrationTemplateModel = evaluationTemplateModel as ConcentrationTemplateModel;
                if (null != concentrationTemplateModel)
                {
                    usedFeatures.AddRange(GetUsedConcentrationFeatures(concentrationTemplateModel));
                }

                // Any epitope binning item counts as using the epitope binning item feature, whatever its
                // settings are.
                if (null != evaluationTemplateModel as EpitopeBinningTemplateModel)
                {
                    usedFeatures.AddRange(GetUsedEpitopeBinningFeatures());
                }
            }

            // Added after the loop, so it is checked once per call even when the template has no
            // evaluation items.
            usedFeatures.AddRange(EvaluationModel.GetUsedDualFeatureForReportPointDefinitions(_reportPointGenerator.ReportPointDefinitions));

            // Cleared only after everything above succeeded; if a helper throws, the template
            // stays set for the next call.
            _evaluationTemplateModel = null;

            return usedFeatures;
        }

        /// <summary>
        /// A sensorgram item reports normalization when Y normalization is on in its alignments,
        /// plus the shared dual-injection check.
        /// </summary>
        private static IEnumerable<Feature> GetUsedSensorgramFeatures(SensorgramTemplateModel sensorgramTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            if (sensorgramTemplateModel.SensorgramChartModel.AlignmentsModel.UseYNormalization)
            {
                usedFeatures.Add(new SensorgramFeature(SensorgramFeatureValue.Normalization));
            }

            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(sensorgramTemplateModel.VariableAndResponseInjections));

            return usedFeatures;
        }

        /// <summary>
        /// Each plot setting below maps to its own PlotFeature independently, so one plot item can
        /// yield any subset of these features.
        /// </summary>
        private static IEnumerable<Feature> GetUsedPlotFeatures(PlotTemplateModel plotTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            if (PlotCurveGroupingMode.ChannelByChannel == plotTemplateModel.GroupingMode)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.GroupingChannelVsChannel));
            }

            if (plotTemplateModel.ReportPointAdjustmentModel.BlankSubtractionModel.UseAdjustments)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.AdjustmentsBlankSubtraction));
            }

            if (BoundariesMode.CutOffBindingLevelScreen == plotTemplateModel.BoundariesSettings.BoundariesMode)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.BoundariesBindingLevelScreenCutOff));
            }

            // Every curve analysis mode other than None counts as using curve analysis.
            if (CurveAnalysisMode.None != plotTemplateModel.CurveAnalysisModel.CurveAnalysisMode)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.CurveAnalysis));
            }

            // Showing either ghost curves or reference curves is enough for the reference and
            // typical fragment profile feature.
            if (plotTemplateModel.BlsMachineLearningModel.ShowGhostCurves || plotTemplateModel.BlsMachineLearningModel.ShowReferenceCurves)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.ReferenceAndTypicalFragmentProfileCurves));
            }

            if (plotTemplateModel.BlsMachineLearningModel.MachineLearningSettingsTemplateModel.UseMachineLearning)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.BinderPrediction));
            }

            // matching learning curve feature
            if (plotTemplateModel.ColumnsModel.Columns.Any(c => c is BlsMachineLearningCurveSourceEntity))
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.BinderPredictionColumns));
            }

            if (plotTemplateModel.GuiState.ClassificationGuiState.IsVisible)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.ClassificationPanel));
            }

            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(plotTemplateModel.VariableAndResponseInjections));

            return usedFeatures;
        }

        /// <summary>
        /// Combines five independent checks, and their results are concatenated in the order they
        /// are called.
        /// </summary>
        private static IEnumerable<Feature> GetUsedKineticsAffinityFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            usedFeatures.AddRange(GetUsedFitModelFeatures(kineticsAffinityTemplateModel));
            usedFeatures.AddRange(GetUsedFitModelFitOptionFeatures(kineticsAffinityTemplateModel));
            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(kineticsAffinityTemplateModel.VariableAndResponseInjections));
            usedFeatures.AddRange(GetUsedKineticsAffinityExtendedFeatures(kineticsAffinityTemplateModel));
            usedFeatures.AddRange(GetUsedKineticsAffinityMachineLearningFeatures(kineticsAffinityTemplateModel));

            return usedFeatures;
        }

        /// <summary>
        /// returns a list of used fit model features based on kinetics affinity model fitting models.
        /// </summary>
        /// <param name="kineticsAffinityTemplateModel"></param>
        /// <returns></returns>
        private static IEnumerable<FitModelFeature> GetUsedFitModelFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var fitModelFeatureList = new List<FitModelFeature>();

            // Gathers the kinetics and the affinity identifier of every series into one list;
            // duplicates do not matter because only membership is tested below.
            var kineticsFitModelIdentifiers = kineticsAffinityTemplateModel.SeriesList.Select(s => s.SelectedKineticsFittingModelIdentifier);
            var affinityFitModelIdentifiers = kineticsAffinityTemplateModel.SeriesList.Select(s => s.SelectedAffinityFittingModelIdentifier);
            var usedFitModelIdentifiers = new List<string>();
            usedFitModelIdentifiers.AddRange(kineticsFitModelIdentifiers);
            usedFitModelIdentifiers.AddRange(affinityFitModelIdentifiers);

            // Walks the feature-to-identifier dictionary and keeps each key whose identifier was
            // selected. A feature therefore appears at most once even when many series pick the
            // same model, while two features mapped to the same identifier both appear. With no
            // series nothing matches and the list is empty.
            IEnumerable<FitModelFeatureValue> matchingFitModelFeatures = FitModelFeature.CreateFitModelFeatureToModelIdentifierDictionary()
                .Where((KeyValuePair<FitModelFeatureValue, string> kv) => usedFitModelIdentifiers.Contains(kv.Value))
                .Select(kv => kv.Key);

            fitModelFeatureList.AddRange(matchingFitModelFeatures.Select(value => new FitModelFeature(value)));

            return fitModelFeatureList;
        }

        /// <summary>
        /// returns a list of used fit model fit options based on kinetics affinity model fitting models.
        /// </summary>
        /// <param name="kineticsAffinityTemplateModel"></param>
        /// <returns></returns>
        private static IEnumerable<FitModelFitOptionFeature> GetUsedFitModelFitOptionFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var fitModelFitOptionFeatures = new List<FitModelFitOptionFeature>();
            var fitTemplateModels = new List<FitTemplateModel>();

            foreach (SeriesTemplateModel series in kineticsAffinityTemplateModel.SeriesList)
            {
                // Picks the fits in the series' collection whose settings identifier equals the
                // selected kinetics or affinity identifier; a selected identifier with no matching
                // fit adds nothing.
                IEnumerable<FitTemplateModel> kineticsFitModel = series.FitCollection
                    .Where(f => f.Settings.Identifier.Equals(series.SelectedKineticsFittingModelIdentifier));
                IEnumerable<FitTemplateModel> affinityFitModel = series.FitCollection
                    .Where(f => f.Settings.Identifier.Equals(series.SelectedAffinityFittingModelIdentifier));

                fitTemplateModels.AddRange(kineticsFitModel);
                fitTemplateModels.AddRange(affinityFitModel);

                foreach (FitTemplateModel fitTemplate in fitTemplateModels)
                {
                    // Each template parameter is tested on its own, so one fit can yield several
                    // fit option features.
                    foreach (var templateParameter in fitTemplate.Settings.TemplateParameters)
                    {
                        string fitModelIdentifier = fitTemplate.Settings.Identifier;
                        string paramName = templateParameter.Name;
                        // The fit setting takes part in the match in its string form.
                        string fitOption = templateParameter.Fit.ToString();
                        string startValueExpression = templateParameter.StartValueExpression;

                        // Only the first mapping entry whose model identifier, parameter name, fit
                        // option text and start value expression all match counts; a parameter
                        // with no matching entry adds nothing.
                        FitModelFitOption matchingFitOption = FitModelFitOptionFeature
                            .FitOptionFeatureToModelParametersMapping()
                            .FirstOrDefault(f => f.IsMatchingModelParameters(
                                fitModelIdentifier,
                                paramName,
                                fitOption,
                                startValueExpression));

                        if (matchingFitOption != null)
                        {
                            fitModelFitOptionFeatures.Add(new FitModelFitOptionFeature(matchingFitOption.FitModelFitOptionFeatureValue));
                        }
                    }
                }
            }

            return fitModelFitOptionFeatures;
        }

        private static IEnumerable<Feature> GetUsedKineticsAffinityExtendedFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            // Either the main setting or the thumbnail setting turns on extrapolated curves; the
            // expected Rmax check below follows the same rule.
            if (kineticsAffinityTemplateModel.ExtrapolateAffinityCurves ||
                kineticsAffinityTemplateModel.ThumbnailSettings.ExtrapolateAffinityCurves)
            {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.ExtrapolatedCurves));
            }

            if (kineticsAffinityTemplateModel.ShowRmaxExpectedAndExtraCurves ||
                kineticsAffinityTemplateModel.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves)
            {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.ExpectedRmaxCurves));
            }

            // Any acceptance state other than All counts as using quality prediction.
            if (VisibleAcceptanceState.All != kineticsAffinityTemplateModel.VisibleAcceptanceState)
            {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.QualityPrediction));
            }

            return usedFeatures;
        }

        private static IEnumerable<Feature> GetUsedKineticsAffinityMachineLearningFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            if (kineticsAffinityTemplateModel.MachineLearningSettings.UseMachineLearning)
            {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.ClassificationPanel));
            }

            if (kineticsAffinityTemplateModel.GuiState.ClassificationGuiState.IsVisible)
            {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.QualityPredictionColumns));
            }

            if (kineticsAffinityTemplateModel.ResultTable.ChosenColumns.OfType<MachineLearningResultColumn>().Any())
            {
                usedFeatures.Add(new KineticsAffinityFeature(KineticsAffinityFeatureValue.QualityPredictionColumns));
            }

            return usedFeatures;
        }

        private static IEnumerable<Feature> GetUsedConcentrationFeatures(ConcentrationTemplateModel concentrationTemplateModel)
        {
            // Any concentration item always uses the concentration item feature, whatever its
            // settings are.
            var usedFeatures = new List<Feature> { new ConcentrationFeature(ConcentrationFeatureValue.EvaluationItem) };
            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(concentrationTemplateModel.VariableAndResponseInjections));
            return usedFeatures;
        }

        /// <summary>
        /// Takes no argument because the result does not depend on any of the item's settings.
        /// </summary>
        private static IEnumerable<Feature> GetUsedEpitopeBinningFeatures()
        {
            return new List<Feature>
            {
                new EpitopeBinningFeature(EpitopeBinningFeatureValue.EvaluationItem)
            };
        }

        /// <summary>
        /// A dual injection as either the variable injection or the response injection is
        /// enough. Neither injection may be null.
        /// </summary>
        private static IEnumerable<Feature> GetUsedDualInjectionFeaturesFromInjectionAssignment(VariableAndResponseInjectionsTemplateModel variableAndResponseInjectionsModel)
        {
            var usedFeatures = new List<Feature>();

            // Short-circuit evaluation skips the response injection when the variable injection is
            // already dual; either one or both being dual adds a single Dual feature.
            if (variableAndResponseInjectionsModel.VariableInjection.InjectionType == InjectionDataModelType.Dual
                || variableAndResponseInjectionsModel.ResponseInjection.InjectionType == InjectionDataModelType.Dual)
            {
                usedFeatures.Add(new InjectionFeature(InjectionFeatureValue.Dual));
            }

            return usedFeatures;
        }
    }
}
