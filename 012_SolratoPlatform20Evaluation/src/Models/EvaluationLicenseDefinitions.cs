using System.Collections.Generic;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.LicenseMapping;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;

namespace Solrato.Platform20.Evaluation.Models
{
/// <summary>
/// Maps each evaluation license to the features it unlocks. Each definition starts with a
/// LicenseFeature for its own license, so holding the license can itself be checked as a feature.
/// </summary>
public static class EvaluationLicenseDefinitions
{
    /// <summary>
    /// Builds a new collection on every call. The order here is only the order the definitions are
    /// listed in.
    /// </summary>
    public static LicenseDefinitions CreateLicenseDefinitions()
    {
        var licenseDefinitions = new LicenseDefinitions
        {
            CreateBasicLicenseDefinition(),
            CreateExtendedLicenseDefinition(),
            CreateConcentrationAnalysisLicenseDefinition(),
            CreateGxpLicenseDefinition(),
            CreateEpitopeBinningLicenseDefinition(),
            CreateDataIntegrationLicenseDefinition(),
            CreateMachineLearningLicenseDefinition(),
        };
        return licenseDefinitions;
    }

    /// <summary>
    /// The basic tier adds only the core software feature. Plotting, fitting and editing features
    /// come from the other tiers.
    /// </summary>
    private static LicenseDefinition CreateBasicLicenseDefinition()
    {       
        License license = License.EvaluationBasic;
        var features = new List<Feature>
            {
                new LicenseFeature(license),
                new BaseFeature(BaseFeatureValue.CoreSolratoInsightSoftware)
            };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// The 21 CFR Part 11 tier unlocks no analysis features. It carries only its own license
    /// feature.
    /// </summary>
    private static LicenseDefinition CreateGxpLicenseDefinition()
    {
        License license = License.EvaluationFor21CfrPart11;
        var features = new List<Feature>
            {
                new LicenseFeature(license)
            };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// Both this tier and the epitope binning tier grant InjectionFeature.EditInjection, so either
    /// license alone enables injection editing.
    /// </summary>
    private static LicenseDefinition CreateExtendedLicenseDefinition()
    {
        License license = License.EvaluationExtended;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new PlotFeature(PlotFeatureValue.ViewPlot),
            new PlotFeature(PlotFeatureValue.ModifyPlot),
            new PlotFeature(PlotFeatureValue.CreateLiteratureFitModel),
            new PlotFeature(PlotFeatureValue.CreatePlotLiteratureSection),

            new SensorgramFeature(SensorgramFeatureValue.EditSensorgram),

            new VariableEditorFeature(VariableEditorFeatureValue.EditEditorItem),

            new FitModelFeature(FitModelFeatureValue.RapidKinetics),
            new FitModelFeature(FitModelFeatureValue.PosteledProdrug),
            new FitModelFeature(FitModelFeatureValue.RapidEquilibriumAffinity),
            new FitModelFeature(FitModelFeatureValue.ApparentThermodynamicsBiphasicKinetics),
            new FitModelFeature(FitModelFeatureValue.ConformationalChange),
            new FitModelFeature(FitModelFeatureValue.ConformationalChangeWithDrift),

            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.AnalyteMassTransferCoefficient),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.Baseline),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.BiphasicContributionS),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.BiphasicContributionSS),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.BulkRefractiveIndexDifference),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.ChangeInSurfaceRefractiveIndex),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.DissociationRate),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.Drift),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.DriftContinued),
            new FitModelFitOptionFeature(FitModelFitOptionFeatureValue.RateConstantKa1),
            new InjectionFeature(InjectionFeatureValue.EditInjection),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsAutomaticRange),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsManualAutomaticRange)
        };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// The multi-row and add-series variable editor features are granted only here, not by the
    /// extended tier.
    /// </summary>
    private static LicenseDefinition CreateConcentrationAnalysisLicenseDefinition()
    {
        License license = License.EvaluationConcentration;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new ConcentrationFeature(ConcentrationFeatureValue.EditConcentration),
            new VariableEditorFeature(VariableEditorFeatureValue.MultiRow),
            new VariableEditorFeature(VariableEditorFeatureValue.AddSeries),
            new PlotFeature(PlotFeatureValue.CreatePlotConcentrationSection)
        };
        return new LicenseDefinition(license, features);
    }

    private static LicenseDefinition CreateEpitopeBinningLicenseDefinition()
    {
        License license = License.EvaluationEpitopeBinning;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new EpitopeBinningFeature(EpitopeBinningFeatureValue.DefineCluster),
            new InjectionFeature(InjectionFeatureValue.EditInjection)
        };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// Uses License.Integration, not an Evaluation-prefixed license. Only its own license feature
    /// is defined.
    /// </summary>
    private static LicenseDefinition CreateDataIntegrationLicenseDefinition()
    {
        License license = License.Integration;
        var features = new List<Feature>
        {
            new LicenseFeature(license)
        };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// Machine learning is a superset of the extended tier. Anything added to the extended tier is
    /// therefore also granted here.
    /// </summary>
    private static LicenseDefinition CreateMachineLearningLicenseDefinition()
    {
        License license = License.EvaluationMachineLearning;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new MachineLearningFeature(MachineLearningFeatureValue.MachineLearningForEvaluationEditor),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsFixedRange),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsManualFixedRange),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsBaselineFixedRange),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsAssociationOnly),
            new KineticsAffinityFeature(KineticsAffinityFeatureValue.UseKineticsManualAssociationOnly),
            new PlotFeature(PlotFeatureValue.CreatePlotMachineLearningSection),
            new PlotFeature(PlotFeatureValue.ViewPlotMachineLearningSection),
            new PlotFeature(PlotFeatureValue.ModifyPlotMachineLearningSection)
        };
        // Builds a fresh extended definition rather than sharing one, so the two feature lists are
        // separate objects.
        LicenseDefinition evaluationExtendedDefinition = CreateExtendedLicenseDefinition();
        // The extended definition's own LicenseFeature(EvaluationExtended) is copied in as well,
        // so this license also satisfies checks for the extended license.
        features.AddRange(evaluationExtendedDefinition.Features);
        return new LicenseDefinition(license, features);
    }
}
}
