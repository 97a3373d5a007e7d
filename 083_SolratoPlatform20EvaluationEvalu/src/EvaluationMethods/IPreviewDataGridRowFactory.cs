/*
 * Factory contract that builds a three-cell preview row from three strings.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.EvaluationMethods
{
    public interface IPreviewDataGridRowFactory
    {
        IPreviewDataGridRow CreatPreviewDataGridRow(string column1, string column2, string column3);
    }
}
