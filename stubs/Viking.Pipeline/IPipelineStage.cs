// Small stand-in for the unserved Viking.Pipeline library: the stage interfaces and small shared types.
using System.Collections.Generic;

namespace Viking.Pipeline
{
    public interface IPipelineStage
    {
        string Name { get; }
    }

    public interface IPipelineStage<out T> : IPipelineStage
    {
        T GetValue();
    }

    public enum PipelineSuspensionState
    {
        Active,
        Suspended
    }

    public delegate bool EqualityCheck<in T>(T a, T b);

    /// <summary>
    /// Implemented by stages that read other stages: told during a propagation that one of their inputs
    /// changed, they answer whether their own value changed (and may queue a reaction to run afterwards).
    /// </summary>
    internal interface IPipelineNode
    {
        bool Update(ISet<IPipelineStage> changed, List<System.Action> reactions);
    }
}
