/*
 * Supplies the comparer that a dynamic data grid uses to sort a given column.
 */
using System.Collections;
using Solrato.Platform20.Common.UiServicesInfrastructure;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    [PermissionSetAwareType]
    public interface IDynamicDataGridColumnSorter
    {
        IComparer ComparerFor(object column);
    }
}
