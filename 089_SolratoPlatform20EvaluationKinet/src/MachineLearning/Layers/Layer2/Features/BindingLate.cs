/*
 * Exposes the relative response of the curve's sample BindingLate report point as a feature, with
 * no scaling or checks; a missing response passes through as null.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Layers.Layer2.Features
{
    /// <inheritdoc />
    internal class BindingLate : IFeature
    {
#region constants

        /// <summary>
        /// Name returns this text, so features are told apart by it.
        /// </summary>
        public const string NameConst = "Binding late";

#endregion

        #region IFeature

        /// <inheritdoc />
        public string Name => NameConst;

#endregion

        /// <summary>
        /// Calculation
        /// </summary>
        public static double? Calculate(DataModels.CurveDataModel curveData)
            => curveData.SampleReportPoints.BindingLate.RelativeResponse;
    }
}
