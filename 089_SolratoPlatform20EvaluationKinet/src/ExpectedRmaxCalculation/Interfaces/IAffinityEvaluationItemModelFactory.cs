/*
 * Declares a factory that creates the KineticsAffinityModel used as the affinity Rmax control
 * evaluation item.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces
{
    public interface IAffinityEvaluationItemModelFactory
    {
        KineticsAffinityModel CreateAffinityRmaxControlEvaluationItemModel();
    }
}
