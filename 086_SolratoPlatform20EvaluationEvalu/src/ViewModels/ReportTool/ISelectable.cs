/*
 * A selectable element that can also be lockable and currently locked.
 */
namespace Solrato.Platform20.Evaluation.EvaluationWorkspace.ViewModels.ReportTool
{
    public interface ISelectable
    {
        bool Selected { get; set; }
        bool IsLockable { get; }
        bool IsLocked { get; }
    }
}
