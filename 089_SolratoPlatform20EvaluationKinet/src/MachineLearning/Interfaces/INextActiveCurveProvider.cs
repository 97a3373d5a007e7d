using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using System.Linq;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    /// <summary>
    /// Interface to locate the next enabled curve from the <see cref="ICurveModel"/>
    /// depending if the curve modified is in the same group as the <see cref="ICurveModel"/>.
    /// </summary>
    internal interface INextActiveCurveProvider
    {
        /// <summary>
        /// Caches the pair baseline curve currently associated with the active curve.
        /// </summary>
        void SynchronizeCurveCache();

        /// <summary>
        /// Gets the next enabled curve by checking if the current <paramref name="activeCurve"/> is in
        /// the same curve group as the next enabled curve, if so the curve number is returned, if not
        /// the active curve is returned.
        /// </summary>
        /// <returns>
        /// If <see cref="SeriesModel.Groups"/> is empty and <paramref name="activeCurve"/> is not
        /// <see cref="CalibrationSeriesBlank"/> then the result <paramref name="activeCurve"/> is
        /// returned.
        /// </returns>
        ICurveModel GetNextActiveCurve(ICurveModel activeCurve);
    }
}
