/*
 * Tests that a loader connector passes a method preview on to the loader connected to it. Also
 * tests that the feature checker refuses to report used features until it is given a template.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.EvaluationMethodDialog;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;
using Solrato.Platform20.Evaluation.Workflow.Models;
using Xunit;

namespace Solrato.Tests.Workflow
{
    public class WorkflowLoaderTests
    {
        /// <summary>
        /// Keeps the last preview it receives and ignores loaded evaluation models.
        /// </summary>
        private sealed class RecordingCallback : IEvaluationLoaderCallback
        {
            public EvaluationMethodPreviewModel Preview;
            public void EvaluationModelLoaded(EvaluationModel evaluationModel) { }
            public void EvaluationMethodPreviewModelLoaded(EvaluationMethodPreviewModel model) { Preview = model; }
        }

        [Fact]
        public void ConnectorPassesMethodPreviewToTheConnectedLoader()
        {
            var callback = new RecordingCallback();
            var connector = new EvaluationLoaderConnector();
            // The loader's other dependencies are null, so the preview path must not touch them
            // for this test to pass.
            connector.Connect(new EvaluationLoader(null, null, null, callback, new EvaluationMethodFeatureChecker(null)));

            connector.PreviewEvaluationMethod(null, null, "Method A", "For screening");

            Assert.Equal("Method A", callback.Preview.Name);
            Assert.Equal("For screening", callback.Preview.Description);
            Assert.Null(callback.Preview.EvaluationTemplateModel);
        }

        [Fact]
        public void FeatureCheckerNeedsTemplateAndEmptyTemplateUsesNoFeatures()
        {
            var checker = new EvaluationMethodFeatureChecker(null);
            // Asking before any template is set throws; after an empty template the used features
            // are an empty set.
            Assert.Throws<InvalidOperationException>(() => checker.GetUsedFeatures());

            checker.SetEvaluationTemplateForNextUsedFeaturesRequest(new EmptyEvaluationTemplateModel());
            Assert.Empty(checker.GetUsedFeatures());
        }
    }
}
