/*
 * Wraps each curve of the current run in a BlsFeatureAndLabelDataProvider. Each wrapper gets the
 * shared reference curve provider, the curve provider and the run name looked up for that curve.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning.DataProviders
{
    internal class BlsFeatureCollectionProvider : IFeatureAndLabelDataProviderCollection
    {
        private readonly IMachineLearningCurves _curveProvider;
        private readonly IReferenceCurveProvider _referenceCurveProvider;
        private readonly IRunNameProvider _runNameProvider;

        internal BlsFeatureCollectionProvider(IMachineLearningCurves curveProvider, IReferenceCurveProvider referenceCurveProvider, IRunNameProvider runNameProvider)
        {
            _curveProvider = curveProvider;
            _referenceCurveProvider = referenceCurveProvider;
            _runNameProvider = runNameProvider;
        }

        /// <summary>
        /// Rebuilds the list on every read. Each access, such as the one in GetPositiveControls,
        /// calls GetAllCurvesInRun again and returns new provider objects.
        /// </summary>
        public List<IFeatureAndLabelDataProvider> Data
        {
            get
            {
                var result = new List<IFeatureAndLabelDataProvider>();
                var curves = _curveProvider.GetAllCurvesInRun();
                foreach (var curve in curves)
                {
                    result.Add(new BlsFeatureAndLabelDataProvider(curve, _referenceCurveProvider, _curveProvider, _runNameProvider.RunName(curve)));
                }
                return result;
            }
        }
    }
}
