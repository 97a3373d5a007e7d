/*
 * Checks the text that EvaluationMethodMessageHandler.BuildMessage builds from template messages.
 * The first test sends a mix of message types and uses string positions to check three things:
 * items that were not created are grouped under the run cause before the model cause, the per-item
 * prediction texts follow, and the text ends with the solution list. The second test checks that a
 * message type with nothing to report gives an empty string.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Xunit;

namespace Solrato.Tests.EvaluationMethodBusiness
{
    public class EvaluationMethodMessageHandlerTests
    {
        [Fact]
        public void BuildMessage_ListsNotCreatedItemsByCauseAndPredictTexts()
        {
            // Kinetics 1 comes twice, as not created and as missing its model version. The asserts
            // expect its first occurrence after the model heading, so it must not be listed under
            // the run cause at all.
            var messages = new[]
            {
                new EvaluationTemplateMessageModel(EvaluationTemplateMessageType.EvaluationItemNotCreated, "Plot 1", null),
                new EvaluationTemplateMessageModel(EvaluationTemplateMessageType.EvaluationItemNotCreated, "Kinetics 1", null),
                new EvaluationTemplateMessageModel(EvaluationTemplateMessageType.PredictionModelVersionNotAvailable, "Kinetics 1", null),
                new EvaluationTemplateMessageModel(EvaluationTemplateMessageType.PredictionModelEmpty, "Kinetics 2", null),
                new EvaluationTemplateMessageModel(EvaluationTemplateMessageType.ExpectedRmaxSamplesNotAvailable, "Kinetics 3", new[] { "S1", "S2" }),
            };

            string text = EvaluationMethodMessageHandler.BuildMessage(messages);

            // IndexOf returns -1 when a heading is absent, so run > 0 proves the run heading is
            // present and not at index 0. model > run then fixes the order of the two sections.
            int run = text.IndexOf("since the run does not contain the required information:");
            int model = text.IndexOf("since the prediction model or model version is not available in the database:");
            Assert.True(run > 0 && model > run);
            Assert.True(text.IndexOf("Plot 1") > run && text.IndexOf("Plot 1") < model);
            Assert.True(text.IndexOf("Kinetics 1") > model);
            Assert.Contains("Evaluation item 'Kinetics 2': Prediction could not be performed since the selected model is empty.", text);
            Assert.Contains("Evaluation item 'Kinetics 3': Expected Rmax", text);
            // The Rmax message closes the text, and the solution names are expected joined by ", "
            // in the order they were given.
            Assert.EndsWith("(Check MW for the following solutions: S1, S2.)", text);
        }

        [Fact]
        public void BuildMessage_NothingToReport_IsEmpty()
        {
            // A ColumnsNotAvailable message still gives an empty result even though it names a
            // column, so this type adds nothing to the text.
            var messages = new[] { new EvaluationTemplateMessageModel(EvaluationTemplateMessageType.ColumnsNotAvailable, "Plot 1", new[] { "Kd" }) };

            Assert.Equal(string.Empty, EvaluationMethodMessageHandler.BuildMessage(messages));
        }
    }
}
