using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    /// <summary>
    /// ExpectedRmaxViewModel Class provides info about expected rmax info
    /// </summary>
    /// <seealso cref="Solrato.Platform20.Common.PropertyChangedSupport.PropertyChangedNotifier" />
    /// <seealso cref="Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.IExpectedRmaxViewModel" />
    public sealed class ExpectedRmaxViewModel : PropertyChangedNotifier, IExpectedRmaxViewModel
    {
        /// <summary>
        /// Provide expected rmax tooltips
        /// </summary>
        /// <value>
        /// The expected rmax tool tip.
        /// </value>
        public string ExpectedRmaxToolTip => "Showing curve using fitted Rmax, and when available curve using constant Rmax and line for expected Rmax";
    }
}
