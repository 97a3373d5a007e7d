/*
 * Single-method callback an owner implements to learn that the table's columns changed.
 */
namespace Solrato.Platform20.Evaluation.ConcentrationPresentation.ViewModels.Table
{
    public interface IConcentrationTableViewModelCallback
    {
        void ColumnsChanged();
    }
}
