/*
 * Determines which licensable features an evaluation method template uses, so they can be recorded
 * with it. A caller first stores the template with
 * SetEvaluationTemplateForNextUsedFeaturesRequest. GetUsedFeatures, called later through the
 * IFeatureOwner interface, walks the template's evaluation items and dispatches each by type to
 * static helpers that turn settings flags into Feature objects. It then adds dual features derived
 * from the report point generator's definitions. The stored template is the only mutable state and
 * is cleared after a full scan, so each request needs a fresh set call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ResultTable;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.Template;
using Solrato.Platform20.Evaluation.SensorgramBusiness.Models.Template;

namespace Solrato.Platform20.Evaluation.Workflow.Models
{
    /// <summary>
    /// Checker for used features of the evaluation.
    /// Called from the feature manager when a feature check needs to be done.
    /// </summary>
    /// <remarks>
    /// There is only one infected feature owner, the current template model. For this reason the template
    /// model has to be set first with SetEvaluationTemplateForNextUsedFeaturesRequest and afterwards
    /// the feature manager has to be asked for the used features.
    /// </remarks>
    public class EvaluationMethodFeatureChecker : IFeatureOwner
    {
        /// <summary>
        /// Source of the report point definitions that are checked for dual features on each full
        /// scan, whichever items the template contains.
        /// </summary>
        private readonly IReportPointGenerator _reportPointGenerator;
        /// <summary>
        /// Template read by the next GetUsedFeatures call; null means none has been set since the
        /// last completed scan, which makes that call throw.
        /// </summary>
        private EvaluationTemplateModel _evaluationTemplateModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public EvaluationMethodFeatureChecker(IReportPointGenerator reportPointGenerator)
        {
            _reportPointGenerator = reportPointGenerator;
        }

        /// <summary>
        /// Sets the evaluation template model, which is infected and checked for features at the next
        /// feature manager request.
        /// </summary>
        public void SetEvaluationTemplateForNextUsedFeaturesRequest(EvaluationTemplateModel evaluationTemplateModel)
        {
            // Only stores the reference; the scan runs later, so it sees the template as it is at
            // request time rather than as it was here.
            _evaluationTemplateModel = evaluationTemplateModel;
        }

        /// <summary>
        /// Get all used features in the current template model.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeatures()
        {
            // Features are appended without de-duplication, so two items that use the same setting
            // each contribute their own entry.
            var usedFeatures = new List<Feature>();
            
            // Guards the required call order: without a preceding set call, or after a previous
            // scan cleared the field, there is nothing to inspect.
            if (_evaluationTemplateModel == null)
            {
                throw new InvalidOperationException("The current evaluation method data is null.");
            }

            // Returns before the report point check, so an empty template yields an empty list
            // even when the generator has definitions.
            if (_evaluationTemplateModel is EmptyEvaluationTemplateModel)
            {
                // the default method is static -> no features needed
                return usedFeatures;
            }
            
            // The type checks are separate ifs rather than else-ifs, so an item matching several
            // template types gets each corresponding set of features; items of any other type add
            // nothing.
            foreach (var evaluationItem in _evaluationTemplateModel.EvaluationItems)
            {
                if (evaluationItem is SensorgramTemplateModel sensorgramTemplate)
                {
                    usedFeatures.AddRange(GetUsedSensorgramFeatures(sensorgramTemplate));
                }
                if (evaluationItem is PlotTemplateModel plotTemplate)
                {
                    usedFeatures.AddRange(GetUsedPlotFeatures(plotTemplate));
                }
                if (evaluationItem is KineticsAffinityTemplateModel kineticsTemplate)
                {
                    usedFeatures.AddRange(GetUsedKineticsAffinityFeatures(kineticsTemplate));
                }
                if (evaluationItem is ConcentrationBusiness.Template.ConcentrationTemplateModel concentrationTemplate)
                {
                    usedFeatures.AddRange(GetUsedConcentrationFeatures(concentrationTemplate));
                }
                if (evaluationItem is EpitopeBinningBusiness.Template.EpitopeBinningTemplateModel)
                {
                    usedFeatures.AddRange(GetUsedEpitopeBinningFeatures());
                }
            }

            // Report point definitions come from the generator, not from the template, so their
            // dual features are added once per scan after all items.
            usedFeatures.AddRange(EvaluationModel.GetUsedDualFeatureForReportPointDefinitions(_reportPointGenerator.ReportPointDefinitions));
            // Clearing the template ties one scan to one set call; a repeated request without a
            // new set call throws at the null check above.
            _evaluationTemplateModel = null;
            return usedFeatures;
        }
        
        /// <summary>
        /// Adds the normalization feature when Y normalization is on, plus the dual injection
        /// feature if the sensorgram's injections use one.
        /// </summary>
        private static IEnumerable<Feature> GetUsedSensorgramFeatures(SensorgramTemplateModel sensorgramTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            if (sensorgramTemplateModel.SensorgramChartModel.AlignmentsModel.UseYNormalization)
            {
                // Sensorgram without injection marks (with normalized Y values)
                usedFeatures.Add(new SensorgramFeature(SensorgramFeatureValue.Normalization));
            }
            
            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(
                sensorgramTemplateModel.VariableAndResponseInjections));

            return usedFeatures;
        }
        
        /// <summary>
        /// Each plot setting maps to at most one PlotFeature and the checks are independent, so a
        /// plot can yield any combination, followed by the dual-injection check.
        /// </summary>
        private static IEnumerable<Feature> GetUsedPlotFeatures(PlotTemplateModel plotTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            if (plotTemplateModel.GroupingMode == PlotCurveGroupingMode.ChannelByChannel)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.GroupingChannelVsChannel));
            }
            if (plotTemplateModel.ReportPointAdjustmentModel.BlankSubtractionModel.UseAdjustments)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.AdjustmentsBlankSubtraction));
            }
            if (plotTemplateModel.BoundariesSettings.BoundariesMode == BoundariesMode.CutOffBindingLevelScreen)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.BoundariesBindingLevelScreenCutOff));
            }
            if (plotTemplateModel.CurveAnalysisModel.CurveAnalysisMode != CurveAnalysisMode.None)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.CurveAnalysis));
            }
            // Showing either ghost curves or reference curves triggers the same single feature.
            if (plotTemplateModel.BlsMachineLearningModel.ShowGhostCurves ||
                plotTemplateModel.BlsMachineLearningModel.ShowReferenceCurves)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.ReferenceAndTypicalFragmentProfileCurves));
            }
            if (plotTemplateModel.BlsMachineLearningModel.MachineLearningSettingsTemplateModel.UseMachineLearning)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.BinderPrediction));
            }
            // Binder prediction columns are recognized by the entity type of the plot's columns,
            // not by a flag; one such column is enough.
            if (plotTemplateModel.ColumnsModel.Columns.Any(c =>
                c is DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning.BlsMachineLearningCurveSourceEntity))
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.BinderPredictionColumns));
            }
            if (plotTemplateModel.GuiState.ClassificationGuiState.IsVisible)
            {
                usedFeatures.Add(new PlotFeature(PlotFeatureValue.ClassificationPanel));
            }

            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(
                plotTemplateModel.VariableAndResponseInjections));

            return usedFeatures;
        }
        
        /// <summary>
        /// Combines the fit model, fit option, dual-injection, extended and machine-learning
        /// results in that order; each helper reads the template on its own.
        /// </summary>
        private static IEnumerable<Feature> GetUsedKineticsAffinityFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFeatures = new List<Feature>();

            usedFeatures.AddRange(GetUsedFitModelFeatures(kineticsAffinityTemplateModel));
            usedFeatures.AddRange(GetUsedFitModelFitOptionFeatures(kineticsAffinityTemplateModel));
            
            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(
                kineticsAffinityTemplateModel.VariableAndResponseInjections));

            usedFeatures.AddRange(GetUsedKineticsAffinityExtendedFeatures(kineticsAffinityTemplateModel));

            usedFeatures.AddRange(GetUsedKineticsAffinityMachineLearningFeatures(kineticsAffinityTemplateModel));

            return usedFeatures;
        }

        private static IEnumerable<FitModelFeature> GetUsedFitModelFeatures(
            KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFitModelFeatures = new List<FitModelFeature>();

            // collect used fit model identifiers from templates
            var usedKineticsFittingModelIdentifiers = kineticsAffinityTemplateModel.SeriesList.Select(s => s.SelectedKineticsFittingModelIdentifier);
            var usedAffinityFittingModelIdentifiers = kineticsAffinityTemplateModel.SeriesList.Select(s => s.SelectedAffinityFittingModelIdentifier);
            // Kinetics and affinity selections of every series are pooled into one list, so a
            // model chosen in either role by any series counts as used.
            var usedFitModelIdentifiers = new List<string>();
            usedFitModelIdentifiers.AddRange(usedKineticsFittingModelIdentifiers);
            usedFitModelIdentifiers.AddRange(usedAffinityFittingModelIdentifiers);

            
            // Iterates the feature-to-identifier dictionary rather than the series, so each
            // dictionary entry yields at most one feature however many series select its model.
            // For example, if the series select kinetics model A and affinity model B, every entry
            // whose value is A or B gives one FitModelFeature, and identifiers with no entry add
            // nothing.
            var usedFeatureValues =
                FitModelFeature.CreateFitModelFeatureToModelIdentifierDictionary()
                .Where(kv => usedFitModelIdentifiers.Contains(kv.Value))
                .Select(kv => kv.Key);

            usedFitModelFeatures.AddRange(usedFeatureValues.Select(value => new FitModelFeature(value)));

            return usedFitModelFeatures;
        }

        private static IEnumerable<FitModelFitOptionFeature> GetUsedFitModelFitOptionFeatures(
            KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFitModelFitOptionFeatures = new List<FitModelFitOptionFeature>();

            // collect used templates in series of the evaluation template;
            // having 2 identifiers to find a template was introduced for Multi-Fit. Since Multi-Fit
            // isn't released yet, the first identifier will be stored to the template and the
            // second one is used as fallback for now.
            var templates = new List<FitTemplateModel>();
            // For each series, fits whose settings identifier equals the series' selected kinetics
            // model are gathered, and then every parameter of every gathered template is tested
            // against the fit option mapping.
            foreach (var series in kineticsAffinityTemplateModel.SeriesList)
            {
                var templatesForFirstIdentifier = series.FitCollection.Where(f =>
                    f.Settings.Identifier.Equals(series.SelectedKineticsFittingModelIdentifier));
                var templatesForSecondIdentifier = series.FitCollection.Where(f =>
                    f.Settings.Identifier.Equals(series.SelectedKineticsFittingModelIdentifier));
                templates.AddRange(templatesForFirstIdentifier);
                templates.AddRange(templatesForSecondIdentifier);

                foreach (var template in templates)
                {
                    foreach (var templateParam in template.Settings.TemplateParameters)
                    {
                        // use all fit options from the template and check if they are amongst
                        // the fit options for which a feature is available
                        var fitModelIdentifier = template.Settings.Identifier;
                        var paramName = templateParam.Name;
                        // The fit option enum is passed to the matcher as its string name.
                        var fitOption = templateParam.Fit.ToString();
                        var startValueExpression = templateParam.StartValueExpression;

                        // Only the first mapping entry matching model identifier, parameter name,
                        // fit option and start value expression counts, so a parameter yields at
                        // most one feature; without a match the parameter needs no feature.
                        var usedFitOption = FitModelFitOptionFeature.FitOptionFeatureToModelParametersMapping()
                            .FirstOrDefault(f =>
                                f.IsMatchingModelParameters(fitModelIdentifier, paramName, fitOption, startValueExpression));

                        if (usedFitOption != null)
                        {
                            usedFitModelFitOptionFeatures.Add(new FitModelFitOptionFeature(usedFitOption.FitModelFitOptionFeatureValue));
                        }
                    }
                }
            }

            return usedFitModelFitOptionFeatures;
        }
        
        private static IEnumerable<Feature> GetUsedKineticsAffinityExtendedFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFeatures = new List<Feature>();
            
            // Extrapolation in either the main view or the thumbnails requires the feature; the
            // expected Rmax check below works the same way.
            if (kineticsAffinityTemplateModel.ExtrapolateAffinityCurves ||
                kineticsAffinityTemplateModel.ThumbnailSettings.ExtrapolateAffinityCurves)
            {
                usedFeatures.Add(new KineticsAffinityFeature(
                    KineticsAffinityFeatureValue.ExtrapolatedCurves));
            }
            if (kineticsAffinityTemplateModel.ShowRmaxExpectedAndExtraCurves ||
                kineticsAffinityTemplateModel.ThumbnailSettings.ShowRmaxExpectedAndExtraCurves)
            {
                usedFeatures.Add(new KineticsAffinityFeature(
                    KineticsAffinityFeatureValue.ExpectedRmaxCurves));
            }
            // Any acceptance filter other than showing all states counts as using quality
            // prediction.
            if (kineticsAffinityTemplateModel.VisibleAcceptanceState != VisibleAcceptanceState.All)
            {
                usedFeatures.Add(new KineticsAffinityFeature(
                    KineticsAffinityFeatureValue.QualityPrediction));
            }
            
            return usedFeatures;
        }

        private static IEnumerable<Feature> GetUsedKineticsAffinityMachineLearningFeatures(KineticsAffinityTemplateModel kineticsAffinityTemplateModel)
        {
            var usedFeatures = new List<Feature>();
            
            // Enabling machine learning in the settings maps to the classification panel feature.
            if (kineticsAffinityTemplateModel.MachineLearningSettings.UseMachineLearning)
            {
                usedFeatures.Add(new KineticsAffinityFeature(
                    KineticsAffinityFeatureValue.ClassificationPanel));
            }
            // The visible classification panel and any machine learning result column each add
            // QualityPredictionColumns, so both together add it twice.
            if (kineticsAffinityTemplateModel.GuiState.ClassificationGuiState.IsVisible)
            {
                usedFeatures.Add(new KineticsAffinityFeature(
                    KineticsAffinityFeatureValue.QualityPredictionColumns));
            }
            if (kineticsAffinityTemplateModel.ResultTable.ChosenColumns.OfType<MachineLearningResultColumn>().Any())
            {
                usedFeatures.Add(new KineticsAffinityFeature(
                    KineticsAffinityFeatureValue.QualityPredictionColumns));
            }
            
            return usedFeatures;
        }

        private static IEnumerable<Feature> GetUsedConcentrationFeatures(ConcentrationBusiness.Template.ConcentrationTemplateModel concentrationTemplateModel)
        {
            var usedFeatures = new List<Feature>();
            
            // A concentration item always needs its item feature, whatever its settings; the
            // dual-injection check is added on top.
            usedFeatures.Add(new ConcentrationFeature(ConcentrationFeatureValue.EvaluationItem));
            usedFeatures.AddRange(GetUsedDualInjectionFeaturesFromInjectionAssignment(
                concentrationTemplateModel.VariableAndResponseInjections));

            return usedFeatures;
        }
        
        /// <summary>
        /// Epitope binning needs only its item feature, so the template itself is not passed in.
        /// </summary>
        private static IEnumerable<Feature> GetUsedEpitopeBinningFeatures()
        {
            var usedFeatures = new List<Feature>();

            usedFeatures.Add(new EpitopeBinningFeature(
                Solrato.Platform20.Evaluation.EvaluationManagement.Features.EpitopeBinningFeatureValue.EvaluationItem));

            return usedFeatures;
        }

        private static IEnumerable<Feature> GetUsedDualInjectionFeaturesFromInjectionAssignment(
            Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.Template.VariableAndResponseInjectionsTemplateModel variableAndResponseInjectionsModel)
        {
            var usedFeatures = new List<Feature>();

            // A single InjectionFeature is added if the variable injection, the response injection
            // or both are of the Dual type; otherwise the list stays empty.
            const Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.InjectionDataModelType usedInjectionDataModelType =
                Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.InjectionDataModelType.Dual;

            // either the variable injection or the response injection could possibly be the dual injection
            if (variableAndResponseInjectionsModel.VariableInjection.InjectionType == usedInjectionDataModelType ||
                variableAndResponseInjectionsModel.ResponseInjection.InjectionType == usedInjectionDataModelType)
            {
                usedFeatures.Add(new InjectionFeature(InjectionFeatureValue.Dual));
            }
            
            return usedFeatures;
        }
    }
}
