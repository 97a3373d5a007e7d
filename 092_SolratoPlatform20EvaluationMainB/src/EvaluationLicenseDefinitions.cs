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
        var licenseDefinitions = new LicenseDefinitions();
        licenseDefinitions.Add(CreateBasicLicenseDefinition());
        licenseDefinitions.Add(CreateExtendedLicenseDefinition());
        licenseDefinitions.Add(CreateConcentrationAnalysisLicenseDefinition());
        licenseDefinitions.Add(CreateGxpLicenseDefinition());
        licenseDefinitions.Add(CreateEpitopeBinningLicenseDefinition());
        licenseDefinitions.Add(CreateDataIntegrationLicenseDefinition());
        licenseDefinitions.Add(CreateMachineLearningLicenseDefinition());
        return licenseDefinitions;
    }

    /// <summary>
    /// The basic tier adds only the core software feature. Plotting, fitting and editing features
    /// come from the other tiers.
    /// </summary>
    private static LicenseDefinition CreateBasicLicenseDefinition()
    {       
        License license = License.BasePackage;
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
        License license = License.GxpPackage;
        var features = new List<Feature>
            {
                new LicenseFeature(license)
            };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// Of this tier's features, this version holds only the conformational change (two-state
    /// reaction) fit model; its plot, editing, injection and range features and the fit options of
    /// its other models have no counterpart here.
    /// </summary>
    private static LicenseDefinition CreateExtendedLicenseDefinition()
    {
        License license = License.ExtendedPackage;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new FitModelFeature(FitModelFeatureValue.KineticsTwoStateReaction)
        };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// Editing concentrations is this version's concentration evaluation item; the multi-row,
    /// add-series and plot section features have no counterpart here.
    /// </summary>
    private static LicenseDefinition CreateConcentrationAnalysisLicenseDefinition()
    {
        License license = License.ConcentrationAnalysisPackage;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new ConcentrationFeature(ConcentrationFeatureValue.EvaluationItem)
        };
        return new LicenseDefinition(license, features);
    }

    private static LicenseDefinition CreateEpitopeBinningLicenseDefinition()
    {
        License license = License.EpitopeBinningPackage;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new EpitopeBinningFeature(EpitopeBinningFeatureValue.EvaluationItem)
        };
        return new LicenseDefinition(license, features);
    }

    /// <summary>
    /// Uses License.DataIntegration, not a package license. Only its own license feature is
    /// defined.
    /// </summary>
    private static LicenseDefinition CreateDataIntegrationLicenseDefinition()
    {
        License license = License.DataIntegration;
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
        License license = License.MachineLearning;
        var features = new List<Feature>
        {
            new LicenseFeature(license),
            new MachineLearningFeature(MachineLearningFeatureValue.PredictionModelsEditor)
        };
        // Builds a fresh extended definition rather than sharing one, so the two feature lists are
        // separate objects.
        LicenseDefinition evaluationExtendedDefinition = CreateExtendedLicenseDefinition();
        // The extended definition's own LicenseFeature(ExtendedPackage) is copied in as well,
        // so this license also satisfies checks for the extended license.
        features.AddRange(evaluationExtendedDefinition.Features);
        return new LicenseDefinition(license, features);
    }
}
}
