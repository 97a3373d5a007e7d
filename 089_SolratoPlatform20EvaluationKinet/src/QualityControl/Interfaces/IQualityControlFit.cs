using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.UValueCalculation.Models;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces
{
    /// <summary>
    /// Fit-level inputs for quality control, combining the approach, the selected curves, the U
    /// value outcome and the RI check.
    /// </summary>
    internal interface IQualityControlFit
    {
        QualityControlApproach Approach { get; }

        /// <summary>
        /// Gets the curve from the FitModelAffinity where the fitModel.UsedCurveNumbers
        /// matches the curve.Number.
        /// If UsedCurveNumbers is not defined the first curve is selected.
        /// </summary>
        IReadOnlyCollection<IQualityControlCurve> Curves { get; }

        UValueStatus UValueStatus { get; }

        UValueDirection UValueDirection { get; }

        /// <summary>
        /// Null when no U value is available, which UValueStatus reports as not calculated or
        /// failed.
        /// </summary>
        double? UValue { get; }

        bool IsRIConstant { get; }
    }
}
