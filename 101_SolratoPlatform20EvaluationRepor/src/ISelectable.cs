/*
 * Selectable item whose selection can be lockable and currently locked.
 */
namespace Solrato.Platform20.Evaluation.ReportToolPresentation.ViewModels
{
    public interface ISelectable
    {
        bool Selected { get; set; }
        bool IsLockable { get; }
        bool IsLocked { get; }
    }
}
