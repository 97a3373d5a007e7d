// Small stand-in for the unserved Viking.Pipeline library: stage construction helpers and the change propagation.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Viking.Pipeline
{
    public static class PipelineCore
    {
        private static readonly ConditionalWeakTable<IPipelineStage, List<IPipelineStage>> Dependents =
            new ConditionalWeakTable<IPipelineStage, List<IPipelineStage>>();

        public static IPipelineStage<TOut> UnaryOperation<TIn, TOut>(IPipelineStage<TIn> input, string name, Func<TIn, TOut> operation)
            => new OperationStage<TOut>(name, () => operation(input.GetValue()), input);

        public static IPipelineStage<T> WithCache<T>(this IPipelineStage<T> input) => new CacheStage<T>(input, null);

        public static IPipelineStage<T> WithEqualityCheck<T>(this IPipelineStage<T> input, IEqualityComparer<T> comparer = null)
            => new CacheStage<T>(input, comparer ?? EqualityComparer<T>.Default);

        public static IPipelineStage<T> WithConditionalSuspender<T>(this IPipelineStage<T> input, IPipelineStage<PipelineSuspensionState> suspender)
            => new SuspendingStage<T>(input, suspender);

        public static DetachablePipelineStage<T> AsDetachable<T>(IPipelineStage<T> input) => new DetachablePipelineStage<T>(input);

        public static IPipelineStage<T> AsPipelineConstant<T>(this T value) => new ConstantPipelineStage<T>(value);

        /// <summary>The reaction runs each time the stage's value changes (not when it is created).</summary>
        public static IPipelineStage<T> CreateReaction<T>(IPipelineStage<T> input, Action<T> reaction)
            => new ReactionStage<T>(input, input.GetValue, reaction);

        public static IPipelineStage CreateReaction(IPipelineStage input, Action reaction)
            => new ReactionStage<object>(input, () => null, _ => reaction());

        internal static void Attach(IPipelineStage input, IPipelineStage dependent) => Dependents.GetOrCreateValue(input).Add(dependent);

        internal static void Detach(IPipelineStage input, IPipelineStage dependent) => Dependents.GetOrCreateValue(input).Remove(dependent);

        internal static void DetachAll(IPipelineStage input) => Dependents.GetOrCreateValue(input).Clear();

        /// <summary>
        /// Tells every stage downstream of the changed ones, in dependency order so that each is told once,
        /// after all its inputs; then runs the reactions whose input changed.
        /// </summary>
        internal static void Propagate(IEnumerable<IPipelineStage> sources)
        {
            var changed = new HashSet<IPipelineStage>(sources);
            var order = new List<IPipelineStage>();
            var seen = new HashSet<IPipelineStage>();
            foreach (var source in changed)
                Visit(source, seen, order);
            order.Reverse();

            var toUpdate = new HashSet<IPipelineStage>();
            var reactions = new List<Action>();
            foreach (var stage in order)
            {
                if (changed.Contains(stage) || (toUpdate.Contains(stage) && ((IPipelineNode)stage).Update(changed, reactions)))
                {
                    changed.Add(stage);
                    toUpdate.UnionWith(Dependents.GetOrCreateValue(stage));
                }
            }

            foreach (var reaction in reactions)
                reaction();
        }

        private static void Visit(IPipelineStage stage, HashSet<IPipelineStage> seen, List<IPipelineStage> order)
        {
            if (!seen.Add(stage))
                return;
            foreach (var dependent in Dependents.GetOrCreateValue(stage))
                Visit(dependent, seen, order);
            order.Add(stage);
        }
    }

    public static class PipelineOperations
    {
        public static IPipelineStage<TOut> UnaryOperation<TIn, TOut>(this IPipelineStage<TIn> input, string name, Func<TIn, TOut> operation)
            => PipelineCore.UnaryOperation(input, name, operation);

        public static IPipelineStage<TOut> Create<T1, T2, TOut>(string name, Func<T1, T2, TOut> operation, IPipelineStage<T1> input1, IPipelineStage<T2> input2)
            => new OperationStage<TOut>(name, () => operation(input1.GetValue(), input2.GetValue()), input1, input2);
    }

    public sealed class PipelineTransaction
    {
        private readonly List<IPipelineStage> _updated = new List<IPipelineStage>();

        /// <summary>Marks the stage as changed; its dependents hear of it on Commit.</summary>
        public void Update(IPipelineStage stage) => _updated.Add(stage);

        public void Commit()
        {
            PipelineCore.Propagate(_updated.ToArray());
            _updated.Clear();
        }
    }
}
