/*
 * Callback raised when a selection column's name changes.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    public interface ISelectionColumnUpdater
    {
        void NameChanged();
    }
}
