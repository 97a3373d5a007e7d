using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning
{
    /// <summary>
    /// Interface to allow marking / unmarking curves which are specific to BLS ML.
    /// </summary>
    public interface IBlsSelectionProvider
    {
        /// <summary>
        /// The name shown for this marker view.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Update for which curves are specific to BLS ML.
        /// </summary>
        /// <param name="state">Current state.</param>
        /// <param name="keys">Affected keys.</param>
        void SetState(bool state, List<IKey> keys);

        /// <summary>
        /// Are all of the curve identified by the keys, marked with this specific BLS ML view?
        /// </summary>
        /// <param name="keys">The keys to check.</param>
        /// <returns>True if all curves have been marked.</returns>
        bool AllHaveMarker(IReadOnlyList<IKey> keys);

        /// <summary>
        /// Are any of the  curves identified by the keys, marked with this specific BLS ML view?
        /// </summary>
        /// <param name="keys">The keys to check.</param>
        /// <returns>True if some curves have been marked.</returns>
        bool SomeHaveMarker(IReadOnlyList<IKey> keys);
    }
}
