/*
 * Callback for a change to a row's header-row flag.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public interface ITableDataRowCallback
    {
        void IsHeaderRowUpdated();
    }
}
