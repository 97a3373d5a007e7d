/*
 * Holds one quality-control line for display: the status converted to a thumbnail ResultStatusType
 * and the message text, optionally followed by advice text.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.EvaluationManagement.Thumbnails.ViewModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class QualityControlItemViewModel : PropertyChangedNotifier
    {
        public ResultStatusType Status { get; }
        public string Text { get; }

        /// <summary>
        /// Passes None as advice, so the text is the message alone.
        /// </summary>
        public QualityControlItemViewModel(
            QualityControlResultStatus status,
            QualityControlMessage message)
            : this(status, message, QualityControlMessage.None)
        {
        }

        public QualityControlItemViewModel(
            QualityControlResultStatus status,
            QualityControlMessage message,
            QualityControlMessage advice)
        {
            Status = status.ToResultStatusType();
            var messageText = QualityControlMessageTexts.GetText(message);
            // Advice is prefixed with one space so it reads as a following sentence; with None the
            // suffix is empty, so no trailing space is added.
            var adviceText = advice != QualityControlMessage.None ? ' ' + QualityControlMessageTexts.GetText(advice) : string.Empty;
            Text = messageText + adviceText;
        }
    }
}
