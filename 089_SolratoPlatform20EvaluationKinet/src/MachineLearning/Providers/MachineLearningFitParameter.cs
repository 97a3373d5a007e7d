using System;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    /// <summary>
    /// Enum with the fit parameter names, used for finding the values and limits.
    /// </summary>
    internal enum MachineLearningFitParameter
    {
        /// <summary>
        /// Member names match the fit parameters whose values and limits are looked up; the
        /// lowercase offset name is used as it stands.
        /// </summary>
        KD,
        Rmax,
        offset
    }
}
