using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces
{
    /// <summary>
    /// Calculate and set the <see cref="QualityControlResults"/> to the <see cref="QualityControlProvider"/>.
    /// </summary>
    internal interface IQualityControlCalculator
    {
        /// <summary>
        /// Calculate the <see cref="QualityControlResults"/> from the <see cref="IQualityControlCurve"/>
        /// of  an instance of a <see cref="IQualityControlFit"/>.
        /// </summary>
        QualityControlResults Calculate();
    }
}
