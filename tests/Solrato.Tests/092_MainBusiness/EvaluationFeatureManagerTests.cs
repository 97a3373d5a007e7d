using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Evaluation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Xunit;

namespace Solrato.Tests.MainBusiness
{
    public class EvaluationFeatureManagerTests
    {
        // The evaluation licence-to-feature table the shells build their feature manager from: the
        // base licence unlocks the base feature every evaluation uses, not another licence's feature.
        [Fact]
        public void BaseLicence_UnlocksTheBaseFeature_NotTheMachineLearningEditor()
        {
            var featureManager = ShellFactory.CreateFeatureManager(new[] { SolratoLicense.Base });

            Assert.True(featureManager.IsAvailableFeature(BaseFeatureValue.Base));
            Assert.False(featureManager.IsAvailableFeature(MachineLearningFeatureValue.PredictionModelsEditor));
        }
    }
}
