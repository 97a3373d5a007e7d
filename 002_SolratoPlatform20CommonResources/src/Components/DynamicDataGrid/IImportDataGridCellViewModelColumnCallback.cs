/*
 * Lets an import grid cell read whether its column is enabled and be notified when that changes.
 */
using System;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    [PermissionSetAwareType]
    public interface IImportDataGridCellViewModelColumnCallback
    {
        event EventHandler ColumnIsEnabledChanged;

        bool ColumnIsEnabled { get; }
    }
}
