/*
 * Read-only display texts for an affinity-range template. All three strings are computed once in
 * the constructor, so later changes to the model do not show.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.Template
{
    public sealed class AffinityRangeTemplateViewModel : PropertyChangedNotifier
    {
        public string RelativeTime { get; }
        public string RelativePosition { get; }
        public string Window { get; }

        public AffinityRangeTemplateViewModel(AffinityRangeTemplateModel model)
        {
            // Formatted with the current culture's number format, so the decimal separator follows
            // the user's locale.
            RelativeTime = model.RelativeTime.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
            RelativePosition = RelativePositionTexts.GetText(model.RelativePosition);
            Window = model.Window.ToString(System.Globalization.NumberFormatInfo.CurrentInfo);
        }
    }
}
