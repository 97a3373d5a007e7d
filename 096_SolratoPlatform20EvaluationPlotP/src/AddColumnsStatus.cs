namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public enum AddColumnsStatus
    {
        /// <summary>
        /// Controls whether the standard columns are added to the table.
        /// </summary>
        AddColumnsToTable, // Indicates that the std. columns should be added
        DoNotAddColumnsToTable, // Indicates that the std. columns should not be added
    }
}
