/*
 * Read-only view of one dynamic table column: major and minor heading texts, whether the major
 * heading shows, a tooltip and a name.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Table.ViewModels
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Design",
        "CA1040:AvoidEmptyInterfaces",
        Justification = "Used by client viewmodel to hide implementation.")]
    public interface IDynamicColumnViewModel
    {
        string MajorHeadingText { get; }

        bool IsMajorHeadingVisible { get; }

        string MinorHeadingText { get; }

        string ToolTip { get; }

        string Name { get; }
    }
}
