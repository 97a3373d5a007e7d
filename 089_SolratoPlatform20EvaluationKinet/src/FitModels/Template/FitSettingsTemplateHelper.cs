using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.FitModels.Template
{
    public static class FitSettingsTemplateHelper
    {
        /// <summary>
        /// Retrieve if a certain fit model is supported or not when performing fit.
        /// PerformFit can be deactivated from model handlers
        /// </summary>
        public static bool CheckPerformFitSupported(string identifier)
        {
            // Constant-Rmax fit models do not support PerformFit; every other identifier does.
            return !ConstantRmaxModelHandler.CheckIsConstantRmaxFitModel(identifier);
        }
    }
}
