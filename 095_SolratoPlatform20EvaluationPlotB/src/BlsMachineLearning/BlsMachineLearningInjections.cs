/*
 * Supplies fixed injection coordinates for Bls machine learning: the first analyte injection
 * (index 0) and, in the sub-indexed form, its only sub-injection (sub-index 0 of a count of 1).
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
    using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

    class BlsMachineLearningInjections
    {
        internal static InjectionTypeAndIndexAndSubIndexModel GetInjectionTypeAndIndexAndSubIndexModel()
        {
            return new InjectionTypeAndIndexAndSubIndexModel(new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, index: 0), subInjectionIndex: 0, subInjectionCount: 1);
        }

        internal static InjectionTypeAndIndexModel GetAnalyteInjection()
        {
            return new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, index: 0);
        }
    }
}
