namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model
{
    /// <summary>
    /// /// Viewable representation of the viewmodel /// Interface for showing cureve exclude and
    /// curve markers.
    ///
    /// Used to address a mess (It just reminds me of a mess called TableDataProvider).
    /// </summary>
    public interface IMarkersGuiState
    {
        /// <summary>
        /// Whether excluded data is shown in the display.
        /// </summary>
        bool IsExcludedDataShown { get; }

        /// <summary>
        /// Whether curve markers are shown, independent of excluded data.
        /// </summary>
        bool IsCurveMarkersShown { get; }
    }
}
