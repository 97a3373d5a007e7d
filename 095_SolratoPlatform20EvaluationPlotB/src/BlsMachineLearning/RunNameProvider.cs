/*
 * Looks up a curve's run name by matching the run id in the curve's origin against the run
 * metadata held by the evaluation properties data provider.
 */
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.Item.DataProviders;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public class RunNameProvider : IRunNameProvider
    {
        private readonly IEvaluationPropertiesDataProvider _evaluationPropertiesDataProvider;

        public RunNameProvider(IEvaluationPropertiesDataProvider evaluationPropertiesDataProvider)
        {
            _evaluationPropertiesDataProvider = evaluationPropertiesDataProvider;
        }
        
        public string RunName(ICurveModel curve)
        {
            // Single throws InvalidOperationException when no run, or more than one run, has that
            // id.
            return _evaluationPropertiesDataProvider.RunMetadataModels.Single(r => r.RunId == curve.CurveOrigin.RunId).Name;
        }
    }
}
