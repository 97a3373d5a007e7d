/*
 * Pairs a tab header name with an arbitrary content object; both are fixed at construction and
 * never raise change notifications.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using System.Runtime.CompilerServices;

namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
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
