/*
 * Adapts a pipeline stage to IProvider, so each GetData call returns the stage's current value. A
 * null stage is rejected at construction.
 */
using System;
using Solrato.Platform20.Common.Patterns.Provider;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.ViewModels
{
    internal class PipelineProvider<T> : IProvider<T>
    {
        public PipelineProvider(IPipelineStage<T> stage)
        {
            Stage = stage ?? throw new ArgumentNullException(nameof(stage));
        }

        private IPipelineStage<T> Stage { get; }

        public T GetData()
        {
            return Stage.GetValue();
        }
    }
}
