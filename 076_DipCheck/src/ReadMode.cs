/*
 * Read modes that decide which rows and which command shape a dip check uses.
 */
#pragma warning disable 1591

namespace DipCheck
{
    public enum ReadMode
    {
        AllRows,
        IfcRows,
        RowsDuringRun,
        SelectedRows1,
        SelectedRows2,
        SelectedRows3
    }
}
