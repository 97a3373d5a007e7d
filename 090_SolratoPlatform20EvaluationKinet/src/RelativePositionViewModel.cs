/*
 * Gives each injection-relative position a readable phrase and wraps a position together with its
 * phrase for display.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    internal static class RelativePositionTexts
    {
        /// <summary>
        /// Fixed lookup covering the six positions, before or after the injection start, the
        /// injection end and the dissociation end.
        /// </summary>
        private static readonly Dictionary<RelativePosition, string> Texts =
            new Dictionary<RelativePosition, string>
            {
                {RelativePosition.AfterStart, "after injection start"},
                {RelativePosition.BeforeStart, "before injection start"},
                {RelativePosition.AfterEnd, "after injection end"},
                {RelativePosition.BeforeEnd, "before injection end"},
                {RelativePosition.AfterDissociationEnd, "after dissociation end"},
                {RelativePosition.BeforeDissociationEnd, "before dissociation end"}
            };

        public static string GetText(RelativePosition relativePosition)
        {
            string result;
            // A position missing from the table yields an empty string rather than an exception.
            return Texts.TryGetValue(relativePosition, out result) ? result : string.Empty;
        }
    }

    public class RelativePositionViewModel : PropertyChangedNotifier
    {
        public RelativePosition RelativePosition { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// The text is resolved once here, and no setter outside this class can change either
        /// property afterwards.
        /// </summary>
        public RelativePositionViewModel(RelativePosition relativePosition)
        {
            RelativePosition = relativePosition;
            Text = RelativePositionTexts.GetText(relativePosition);
        }
    }
}
