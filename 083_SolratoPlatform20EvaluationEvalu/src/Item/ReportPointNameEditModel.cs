/*
 * Immutable pair recording a report point rename, from its old name to its new name.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Item
{
    public sealed class ReportPointNameEditModel
    {
        public ReportPointNameEditModel(string oldName, string newName)
        {
            OldName = oldName;
            NewName = newName;
        }

        public string OldName { get; }

        public string NewName { get; }
    }
}
