/*
 * Looks up the fitted global parameter for a curve matching a template parameter, used to build
 * the global parameter table.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Parameters;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public interface IGlobalParameterTableCreatorCallback
    {
        FittedParameterItem GetGlobalParameter(KinCurveModel curve, TemplateParameterItem templateParameter);
    }
}
