/*
 * Change notifications with separate callbacks for cell values and for columns and rows.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public interface IExternalDataUpdated
    {
        void CellValueUpdated();
        void ColumnAndRowUpdated();
    }
}
