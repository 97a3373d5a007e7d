using System.Collections.Generic;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Evaluation.EvaluationManagement.AuditTrail;
using Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods;
using Solrato.Platform20.Evaluation.EvaluationWorkspace.Models.Template;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.Template
{
    /// <summary>
    /// Turns template messages into one info dialog and into audit trail and log entries that list
    /// the items which were not created.
    /// </summary>
    internal class EvaluationMethodMessageHandler
    {
        private readonly ILogger _logger;
        private IDialogService DialogService { get; set; }

        private static readonly string Heading = "All relevant evaluation items in the evaluation method have been created." + System.Environment.NewLine + System.Environment.NewLine;
        private static readonly string HeadingRun = "The following items were not created since the run does not contain the required information:" + System.Environment.NewLine + System.Environment.NewLine;
        private static readonly string HeadingPredictionModel = "The following items were not created since the prediction model or model version is not available in the database:" + System.Environment.NewLine + System.Environment.NewLine;

        private const string AuditTrailHeadingRun = "The following items were not created by the evaluation method since the run does not contain the required information:";
        private const string AuditTrailHeadingPredictionModel = "The following items were not created by the evaluation method since the prediction model or model version is not available in the database:";

        public EvaluationMethodMessageHandler(IDialogService dialogService)
        {
            DialogService = dialogService;
            _logger = LogManager.Instance.GetLogger(GetType());
        }

        /// <summary>
        /// Shows nothing only when no item is missing and no PredictionNotPerformedForAll message is
        /// present. Otherwise the general heading always comes first, then the run section, then
        /// the prediction model section, then the result data text, with a blank line between
        /// sections.
        /// </summary>
        public void DisplayMessages(IReadOnlyCollection<EvaluationTemplateMessageModel> messageModels)
        {
            var (missingRunParts, predictionModel) = NotCreatedItems(messageModels);

            var noErrors = messageModels.All(m => m.MessageType != EvaluationTemplateMessageType.PredictionNotPerformedForAll);

            if (!missingRunParts.Any() && !predictionModel.Any() && noErrors)
                return;

            var stringBuilder = new StringBuilder(Heading);

            if (missingRunParts.Any())
            {
                stringBuilder.Append(HeadingRun + string.Join(System.Environment.NewLine, missingRunParts));
            }

            if (predictionModel.Any())
            {
                if (missingRunParts.Any())
                    stringBuilder.Append(System.Environment.NewLine + System.Environment.NewLine);
               
                stringBuilder.Append(HeadingPredictionModel + string.Join(System.Environment.NewLine, predictionModel));
            }

            if (!noErrors)
            {

                if (missingRunParts.Any() || predictionModel.Any())
                    stringBuilder.Append(System.Environment.NewLine + System.Environment.NewLine);

                stringBuilder.Append(EvaluationTemplateMessageTexts.GetText(EvaluationTemplateMessageType
                    .PredictionNotPerformedForAll));


                // Added only if some message is of type ExpectedRmaxNotAvailable, and only below the
                // result data text.
                if (!messageModels.All(m => m.MessageType != EvaluationTemplateMessageType.ExpectedRmaxNotAvailable))
                {
                    stringBuilder.Append(System.Environment.NewLine + System.Environment.NewLine);

                    stringBuilder.Append(EvaluationTemplateMessageTexts.GetText(EvaluationTemplateMessageType
                        .ExpectedRmaxNotAvailable));
                }
            }
            
       
            DialogService.ShowMessageBoxInfo(stringBuilder.ToString());
        }

        /// <summary>
        /// Writes one comma separated entry per reason to both the audit trail and the log. Unlike
        /// the dialog, PredictionNotPerformedForAll messages are not logged.
        /// </summary>
        public void LogMessagesToAuditTrail(IReadOnlyCollection<EvaluationTemplateMessageModel> messageModels, IAuditTrailLogger auditTrailLogger)
        {
            var (missingRunParts, predictionModel) = NotCreatedItems(messageModels);
            if (missingRunParts.Any())
            {
                auditTrailLogger.AddLogEntry(AuditTrailHeadingRun + " " +
                                        string.Join(", ", missingRunParts));
                _logger.Info(AuditTrailHeadingRun + " " + string.Join(", ", missingRunParts));
            }

            if (predictionModel.Any())
            {
                auditTrailLogger.AddLogEntry(AuditTrailHeadingPredictionModel + " " +
                                             string.Join(", ", predictionModel));
                _logger.Info(AuditTrailHeadingPredictionModel + " " + string.Join(", ", predictionModel));
            }
        }

        /// <summary>
        /// Only items with at least one EvaluationItemNotCreated message count as not created. Such items are
        /// then split by whether they also have a PredictionModelVersionNotAvailable message. For example, item A with
        /// EvaluationItemNotCreated alone goes to missingRunParts; item B with EvaluationItemNotCreated and
        /// PredictionModelVersionNotAvailable goes to predictionModel; item C with only PredictionModelVersionNotAvailable goes to
        /// neither. Grouping by name lists each item once.
        /// </summary>
        private static (IReadOnlyCollection<string> missingRunParts, IReadOnlyCollection<string> predictionModel)
            NotCreatedItems(IEnumerable<EvaluationTemplateMessageModel> messageModels)
        {
            var missingItems = messageModels
                .ToLookup(m => m.ItemName)
                .Where(l => l.Any(m => m.MessageType == EvaluationTemplateMessageType.EvaluationItemNotCreated))
                .ToLookup(g => g.Any(m => m.MessageType == EvaluationTemplateMessageType.PredictionModelVersionNotAvailable));
            return (missingItems[false].Select(m => m.Key).ToList(), missingItems[true].Select(m => m.Key).ToList());
        }
    }
}
