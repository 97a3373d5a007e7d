namespace Solrato.Platform20.Control.Chart.ViewModels
{
    /// <summary>
    /// Selection changed callback from the JalviRoCurveViewModel to the DataTable view
    /// </summary>
    public interface ICurveSelectionCallback
    {
        /// <summary>
        /// Chart selection has changed (the chart might query the what has been selected after this callback).
        /// </summary>
        void SelectionChanged();
    }
}
