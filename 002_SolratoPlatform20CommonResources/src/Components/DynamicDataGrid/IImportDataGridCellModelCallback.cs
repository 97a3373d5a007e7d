/*
 * Cell model callback for import grids that tracks whether the cell is selected for import and
 * validates its content.
 */
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    [PermissionSetAwareType]
    public interface IImportDataGridCellModelCallback
    {
        bool IsSelectedForImport { get; set; }

        StringValidationResult ValidateContent();
    }
}
