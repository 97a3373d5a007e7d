/*
 * Immutable row for the model picker that carries a model's id and name and offers its description
 * as the tooltip.
 */
using System;

namespace Solrato.Platform20.Evaluation.PredictionModelsEditor.ViewModels
{
    public sealed class PredictionModelNameViewModel
    {
        public Guid PredictionModelId { get; }
        public string Name { get; }
        public string ToolTip { get; }

        public PredictionModelNameViewModel(Guid predictionModelId, string name, string description)
        {
            PredictionModelId = predictionModelId;
            Name = name;
            ToolTip = description;
        }
    }
}
