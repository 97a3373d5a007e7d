/*
 * Declares a factory that builds one FitDataModel from a given series model on each call.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Interfaces
{
    internal interface IFitDataModelFactory
    {
        FitDataModel Create(SeriesModel seriesModel);
    }
}
