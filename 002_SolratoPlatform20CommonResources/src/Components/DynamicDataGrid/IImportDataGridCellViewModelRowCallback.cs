/*
 * Lets an import grid cell read or set whether its row is included, and be notified when that
 * changes.
 */
using System;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    [PermissionSetAwareType]
    public interface IImportDataGridCellViewModelRowCallback
    {
        event EventHandler RowIsIncludedChanged;

        bool RowIsIncluded { get; set; }
    }
}
