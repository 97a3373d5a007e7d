/*
 * Turns the messages produced while an evaluation method is applied into a user-facing summary and
 * into audit trail entries. Both public methods start from NotCreatedItems, which collects the
 * items flagged as not created and splits them by whether a prediction model or version was
 * missing. BuildMessage also appends the text of every message classed as a prediction message.
 * LogMessagesToAuditTrail writes only the two item lists, each to both the passed audit trail
 * logger and the class logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail.Providers;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models.Template;
using Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning;

namespace Solrato.Platform20.Evaluation.EvaluationMethodBusiness.Models
{
    public class EvaluationMethodMessageHandler
    {
        private readonly ILogger _logger;

        public EvaluationMethodMessageHandler()
        {
            _logger = LogManager.Instance.GetLogger(GetType());
        }

        /// <summary>
        /// The audit trail headings have no line breaks because the item names follow on the same
        /// line after a space, separated by commas.
        /// </summary>
        private const string AuditTrailHeadingRun = "The following items were not created by the evaluation method since the run does not contain the required information:";

        private const string AuditTrailHeadingPredictionModel = "The following items were not created by the evaluation method since the prediction model or model version is not available in the database:";

        /// <summary>
        /// The summary headings end with a blank line so the list below them, one item name per
        /// line, starts on its own paragraph.
        /// </summary>
        private static readonly string Heading =
            $"All relevant evaluation items in the evaluation method have been created.{Environment.NewLine + Environment.NewLine}";

        private static readonly string HeadingRun =
            $"The following items were not created since the run does not contain the required information:{Environment.NewLine + Environment.NewLine}";

        private static readonly string HeadingPredictionModel =
            $"The following items were not created since the prediction model or model version is not available in the database:{Environment.NewLine + Environment.NewLine}";

        public static string BuildMessage(IReadOnlyCollection<EvaluationTemplateMessageModel> messageModels)
        {
            var (notCreatedItemsRun, notCreatedItemsPredictionModel) = NotCreatedItems(messageModels);

            bool hasPredictionModelMessage = messageModels.Any(m => ClassifierMessageConverter.IsPredictMessage(m.MessageType));

            // With nothing to report, the result is an empty string rather than the general
            // heading alone.
            if (!notCreatedItemsRun.Any() && !notCreatedItemsPredictionModel.Any() && !hasPredictionModelMessage)
            {
                return String.Empty;
            }

            var message = new StringBuilder(Heading);
            string newLine = Environment.NewLine + Environment.NewLine;

            if (notCreatedItemsRun.Any())
            {
                message.Append(HeadingRun + String.Join(Environment.NewLine, notCreatedItemsRun));
            }

            if (notCreatedItemsPredictionModel.Any())
            {
                // A blank line separates this section from the run section, but only when that
                // section was written.
                if (notCreatedItemsRun.Any())
                {
                    message.Append(newLine);
                }

                message.Append(HeadingPredictionModel + String.Join(Environment.NewLine, notCreatedItemsPredictionModel));
            }

            if (hasPredictionModelMessage)
            {
                // Same separator rule: a blank line only when at least one not-created section
                // came before.
                if (notCreatedItemsRun.Any() || notCreatedItemsPredictionModel.Any())
                {
                    message.Append(newLine);
                }

                foreach (var messageModel in messageModels.Where(m => ClassifierMessageConverter.IsPredictMessage(m.MessageType)))
                {
                    // The item prefix is written only when the message names an item; otherwise
                    // the text stands alone.
                    if (!String.IsNullOrEmpty(messageModel.ItemName))
                    {
                        message.Append("Evaluation item '");
                        message.Append(messageModel.ItemName);
                        message.Append("': ");
                    }

                    // The two expected Rmax types are built from the message's Arguments by
                    // ExpectedRmaxMessageBuilder, after conversion to a classifier message; every
                    // other type gets its fixed text from EvaluationTemplateMessageTexts.
                    if (messageModel.MessageType == EvaluationTemplateMessageType.ExpectedRmaxControlsNotAvailable || messageModel.MessageType == EvaluationTemplateMessageType.ExpectedRmaxSamplesNotAvailable)
                    {
                        message.Append(ExpectedRmaxMessageBuilder.BuildExpectedRmaxMessage(ClassifierMessageConverter.ToClassifierMessage(messageModel.MessageType), messageModel.Arguments));
                    }
                    else
                    {
                        message.Append(EvaluationTemplateMessageTexts.GetText(messageModel.MessageType));
                    }
                    
                    message.Append(newLine);
                }

                // Removes the blank line left after the last prediction message. The loop has run
                // at least once, because hasPredictionModelMessage uses the same filter, so the
                // trailing newLine is always present here.
                message.Length -= newLine.Length;
            }

            return message.ToString();
        }

        public void LogMessagesToAuditTrail(IReadOnlyCollection<EvaluationTemplateMessageModel> messageModels, IAuditTrailLogger auditTrailLogger)
        {
            var (notCreatedItemsRun, notCreatedItemsPredictionModel) = NotCreatedItems(messageModels);

            if (notCreatedItemsRun.Any())
            {
                // The same text goes to the audit trail and to the class logger.
                auditTrailLogger.AddLogEntry(AuditTrailHeadingRun + " " + String.Join(", ", notCreatedItemsRun));

                _logger.Info(AuditTrailHeadingRun + " " + String.Join(", ", notCreatedItemsRun));
            }

            // Without prediction model items there is nothing more to log.
            if (!notCreatedItemsPredictionModel.Any())
            {
                return;
            }

            auditTrailLogger.AddLogEntry(AuditTrailHeadingPredictionModel + " " + String.Join(", ", notCreatedItemsPredictionModel));

            _logger.Info(AuditTrailHeadingPredictionModel + " " + String.Join(", ", notCreatedItemsPredictionModel));
        }

        /// <summary>
        /// Groups messages by ItemName and keeps only items with an EvaluationItemNotCreated
        /// message, so duplicate messages for one item yield a single name. Example: ("A",
        /// EvaluationItemNotCreated), ("A", PredictionModelVersionNotAvailable), ("B",
        /// EvaluationItemNotCreated), ("C", ColumnsNotAvailable) gives run items [B] and prediction
        /// model items [A]. C is dropped.
        /// </summary>
        private static (IReadOnlyCollection<string> notCreatedItemsRun, IReadOnlyCollection<string> notCreatedItemsPredictionModel) NotCreatedItems(IEnumerable<EvaluationTemplateMessageModel> messageModels)
        {
            var messageItems = messageModels
                .ToLookup(m => m.ItemName)
                .Where(l => l.Any(m => m.MessageType == EvaluationTemplateMessageType.EvaluationItemNotCreated))
                .ToLookup(g => g.Any(m=> m.MessageType == EvaluationTemplateMessageType.PredictionModelVersionNotAvailable));

            // A lookup returns an empty sequence for a missing key, so both lists exist even when
            // one group is absent.
            return (messageItems[false].Select(m => m.Key).ToList(), messageItems[true].Select(m => m.Key).ToList());
        }
    }
}
