/*
 * Builds a unique automation id for a grid cell by appending a new GUID to a fixed prefix.
 */
using System;

namespace Solrato.Platform20.Common.Resources.Components.DynamicDataGrid
{
    public static class DynamicDataGridCellAutomationIdFactory
    {
        public static string Create()
        {
            return "DynamicDataGridCellAutomationId: " + Guid.NewGuid().ToString();
        }
    }
}
