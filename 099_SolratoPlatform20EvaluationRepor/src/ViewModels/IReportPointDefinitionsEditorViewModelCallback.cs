/*
 * Lets the editor view model announce that report point edits were committed.
 */
namespace Solrato.Platform20.Evaluation.ReportPointDefinitionsEditor.ViewModels
{
    public interface IReportPointDefinitionsEditorViewModelCallback
    {
        void ReportPointEditsCommitted();
    }
}
