using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.Model;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel
{
    /// <summary>
    /// Did not want to make @IMarkersGuiState somewhat public.
    /// </summary>
    public interface IShowHideMarkersCallback : IMarkersGuiState
    {
        /// <summary>
        /// Changes the visibility state for curve exclude markers.
        /// @IShowHideMarkersCallback implementation is encouraged to
        /// take what it needs from its owner and to act on it, using the callbacks
        /// </summary>
        /// <param name="value">True if markers shall be visible, false otherwise.</param>
        void ExcludedDataVisible(bool value);

        /// <summary>
        /// Changes the markers visible state for curve markers.
        /// @<see cref="IShowHideMarkersCallback"/> implementation is encouraged to
        /// take what it needs from its owner and to act on it, using the callbacks.
        /// </summary>
        /// <param name="value">True if markers shall be visible, false otherwise.</param>
        void CurveMarkersVisible(bool value);
    }
}
