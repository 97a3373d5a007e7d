/*
 * Callback that receives the Guid of a prediction model once it has been added.
 */
using System;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
	public interface IAddPredictionModelViewModelCallback
	{
		void PredictionModelAdded(Guid addedPredictionModelId);
	}
}
