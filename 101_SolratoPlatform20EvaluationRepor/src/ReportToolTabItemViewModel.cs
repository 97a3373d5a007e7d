/*
 * Pairs a tab's display name with the object shown as its content; neither can change after
 * construction.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public class ReportToolTabItemViewModel : PropertyChangedNotifier
    {
        public string Name { get; }
        public object Content { get; }

        public ReportToolTabItemViewModel(string name, object content)
        {
            Name = name;
            Content = content;
        }
    }
}
