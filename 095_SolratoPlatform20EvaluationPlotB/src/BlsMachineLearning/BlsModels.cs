/*
 * Pairs a BLS machine learning model with a classifier model and reads the machine learning
 * settings through the classifier model. It forwards calculation updates, reports which plot
 * features the current settings use, and switches machine learning off when the boundary or
 * response settings no longer permit it. UpdateAfterBoundaryChanged calls
 * IsMachineLearningAllowed, so the rule for what is permitted lives in one method.
 */
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.Features;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Model;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointAdjustment;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking;
using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public class BlsModels
    {
        public BlsMachineLearningModel BlsMachineLearningModel { get; }
        
        public ClassifierWithDataManagerModel ClassifierWithDataManagerModel { get; }

        /// <summary>
        /// Not cached: each read goes through ClassifierWithDataManagerModel, so a replaced
        /// settings model on that object is seen at once.
        /// </summary>
        public MachineLearningSettingsModel MachineLearningSettingsModel => ClassifierWithDataManagerModel.MachineLearningSettingsModel;

        public BlsModels(
            ClassifierWithDataManagerModel classifierWithDataManagerModel,
            BlsMachineLearningModel blsMachineLearningModel)
        {
            BlsMachineLearningModel = blsMachineLearningModel;
            ClassifierWithDataManagerModel = classifierWithDataManagerModel;
        }

        public void UpdateCalculations()
        {
            BlsMachineLearningModel.UpdateCalculations();
        }     

        /// <summary>
        /// Builds a new list on every read: BinderPrediction only when machine learning is on, and
        /// the fragment-profile feature when either curve flag is set. With everything off it
        /// returns an empty list.
        /// </summary>
        public IEnumerable<Feature> GetUsedFeatures
        {
            get
            {
                var features = new List<Feature>();
                if (MachineLearningSettingsModel.UseMachineLearning)
                {
                    features.Add(new PlotFeature(PlotFeatureValue.BinderPrediction));
                }
                if (BlsMachineLearningModel.ShowGhostCurves || BlsMachineLearningModel.ShowReferenceCurves)
                {
                    features.Add(new PlotFeature(PlotFeatureValue.ReferenceAndTypicalFragmentProfileCurves));
                }
                return features;
            }
        }

        /// <summary>
        /// Only ever switches machine learning off. When the settings become allowed again, it
        /// stays off until something else turns it on.
        /// </summary>
        public void UpdateAfterBoundaryChanged(BoundariesMode boundaryMode, ResponseType responseType, AdjustmentResponseType? adjustmentResponseType)
        {
            if (!IsMachineLearningAllowed(boundaryMode, responseType, adjustmentResponseType))
            {
                MachineLearningSettingsModel.UseMachineLearning = false;
            }
        }

        public bool IsMachineLearningAllowed(BoundariesMode boundaryMode, ResponseType responseType, AdjustmentResponseType? adjustmentResponseType)
        {
            // A Slope value in either response type blocks machine learning, and a null adjustment
            // type counts as not Slope. For example, CutOffManual with a non-Slope response and a
            // null adjustment gives true, while any other boundary mode gives false.
            var responseFlag = responseType != ResponseType.Slope && 
                (!adjustmentResponseType.HasValue || adjustmentResponseType != AdjustmentResponseType.Slope);
            return (boundaryMode == BoundariesMode.CutOffBindingLevelScreen ||
                    boundaryMode == BoundariesMode.CutOffControlBased ||
                    boundaryMode == BoundariesMode.CutOffManual) &&
                    responseFlag;
        }
    }
}
