/*
 * Lists legend box placements, including Hidden; Left is the zero value and so the default.
 */
namespace Solrato.Platform20.Evaluation.ReportDataExport.DataTransferObjects
{
    public enum ReportLegendBoxPlacement
    {
        Left,
        Right,
        Top,
        Bottom,
        Hidden
    }
}
