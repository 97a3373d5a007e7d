// Small stand-in for the unserved Viking.Pipeline library: the stages the code base creates by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Viking.Pipeline
{
    public static class AssignablePipelineStage
    {
        public static AssignablePipelineStage<T> Create<T>(string name, T value, IEqualityComparer<T> comparer = null)
            => new AssignablePipelineStage<T>(name, value, comparer);
    }

    /// <summary>A value set from outside; setting a value that differs (by the comparer) updates the dependents.</summary>
    public sealed class AssignablePipelineStage<T> : IPipelineStage<T>
    {
        private readonly IEqualityComparer<T> _comparer;
        private T _value;

        public AssignablePipelineStage(string name, T value, IEqualityComparer<T> comparer = null)
        {
            Name = name;
            _value = value;
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public string Name { get; }

        public T GetValue() => _value;

        public void SetValue(T value)
        {
            if (_comparer.Equals(_value, value))
                return;
            _value = value;
            PipelineCore.Propagate(new[] { this });
        }
    }

    public sealed class ConstantPipelineStage<T> : IPipelineStage<T>
    {
        private readonly T _value;

        public ConstantPipelineStage(T value) => _value = value;

        public string Name => "Constant";

        public T GetValue() => _value;
    }

    /// <summary>Reads its value anew on every GetValue; a PipelineTransaction.Update tells its dependents to read again.</summary>
    public sealed class DataRetrievalPipelineStage<T> : IPipelineStage<T>
    {
        private readonly Func<T> _retrieve;

        public DataRetrievalPipelineStage(string name, Func<T> retrieve)
        {
            Name = name;
            _retrieve = retrieve;
        }

        public string Name { get; }

        public T GetValue() => _retrieve();
    }

    /// <summary>Passes its input on; DetachFromPipeline cuts off every stage built on it so far.</summary>
    public sealed class DetachablePipelineStage<T> : IPipelineStage<T>, IPipelineNode
    {
        private readonly IPipelineStage<T> _input;

        public DetachablePipelineStage(IPipelineStage<T> input)
        {
            _input = input;
            PipelineCore.Attach(input, this);
        }

        public string Name => _input.Name;

        public T GetValue() => _input.GetValue();

        public void DetachFromPipeline() => PipelineCore.DetachAll(this);

        bool IPipelineNode.Update(ISet<IPipelineStage> changed, List<Action> reactions) => true;
    }

    /// <summary>The values of a changing set of input stages, in the order the inputs were added.</summary>
    public sealed class CollectingPipelineStage<T> : IPipelineStage<IEnumerable<T>>, IPipelineNode
    {
        private readonly List<IPipelineStage<T>> _inputs = new List<IPipelineStage<T>>();

        public CollectingPipelineStage(string name, params IPipelineStage<T>[] inputs)
            : this(name, (IEnumerable<IPipelineStage<T>>)inputs)
        {
        }

        public CollectingPipelineStage(string name, IEnumerable<IPipelineStage<T>> inputs)
        {
            Name = name;
            Attach(inputs);
        }

        public string Name { get; }

        public IEnumerable<IPipelineStage<T>> CurrentInputs => _inputs;

        public IEnumerable<T> GetValue() => _inputs.Select(input => input.GetValue()).ToList();

        public void AddInputs(IEnumerable<IPipelineStage<T>> inputs)
        {
            Attach(inputs);
            PipelineCore.Propagate(new[] { this });
        }

        public void RemoveInputs(IEnumerable<IPipelineStage<T>> inputs)
        {
            foreach (var input in inputs)
            {
                _inputs.Remove(input);
                PipelineCore.Detach(input, this);
            }
            PipelineCore.Propagate(new[] { this });
        }

        private void Attach(IEnumerable<IPipelineStage<T>> inputs)
        {
            foreach (var input in inputs)
            {
                _inputs.Add(input);
                PipelineCore.Attach(input, this);
            }
        }

        bool IPipelineNode.Update(ISet<IPipelineStage> changed, List<Action> reactions) => true;
    }

    /// <summary>Computes its value from its inputs on every GetValue.</summary>
    internal sealed class OperationStage<T> : IPipelineStage<T>, IPipelineNode
    {
        private readonly Func<T> _compute;

        public OperationStage(string name, Func<T> compute, params IPipelineStage[] inputs)
        {
            Name = name;
            _compute = compute;
            foreach (var input in inputs)
                PipelineCore.Attach(input, this);
        }

        public string Name { get; }

        public T GetValue() => _compute();

        public bool Update(ISet<IPipelineStage> changed, List<Action> reactions) => true;
    }

    /// <summary>
    /// Keeps the input's value until the input changes. With a comparer it also reads the new value at once
    /// and tells its dependents only when the new value differs from the kept one.
    /// </summary>
    internal sealed class CacheStage<T> : IPipelineStage<T>, IPipelineNode
    {
        private readonly IPipelineStage<T> _input;
        private readonly IEqualityComparer<T> _comparer;
        private bool _hasValue;
        private T _value;

        public CacheStage(IPipelineStage<T> input, IEqualityComparer<T> comparer)
        {
            _input = input;
            _comparer = comparer;
            PipelineCore.Attach(input, this);
        }

        public string Name => _input.Name;

        public T GetValue()
        {
            if (!_hasValue)
            {
                _value = _input.GetValue();
                _hasValue = true;
            }
            return _value;
        }

        public bool Update(ISet<IPipelineStage> changed, List<Action> reactions)
        {
            if (_comparer != null && _hasValue)
            {
                var value = _input.GetValue();
                if (_comparer.Equals(_value, value))
                    return false;
                _value = value;
                return true;
            }
            _hasValue = false;
            _value = default(T);
            return true;
        }
    }

    /// <summary>
    /// While the suspender is Suspended, holds the value it had and keeps input changes back; they reach the
    /// dependents when the suspender turns Active again.
    /// </summary>
    internal sealed class SuspendingStage<T> : IPipelineStage<T>, IPipelineNode
    {
        private readonly IPipelineStage<T> _input;
        private readonly IPipelineStage<PipelineSuspensionState> _suspender;
        private bool _pending;
        private bool _hasValue;
        private T _value;

        public SuspendingStage(IPipelineStage<T> input, IPipelineStage<PipelineSuspensionState> suspender)
        {
            _input = input;
            _suspender = suspender;
            PipelineCore.Attach(input, this);
            PipelineCore.Attach(suspender, this);
        }

        public string Name => _input.Name;

        public T GetValue()
        {
            if (!_hasValue)
            {
                _value = _input.GetValue();
                _hasValue = true;
            }
            return _value;
        }

        public bool Update(ISet<IPipelineStage> changed, List<Action> reactions)
        {
            if (changed.Contains(_input))
                _pending = true;
            if (_suspender.GetValue() == PipelineSuspensionState.Suspended)
            {
                if (!_pending)
                    GetValue();
                return false;
            }
            if (!_pending)
                return false;
            _pending = false;
            _hasValue = false;
            _value = default(T);
            return true;
        }
    }

    /// <summary>Passes its input on and queues the action each time the input changes.</summary>
    internal sealed class ReactionStage<T> : IPipelineStage<T>, IPipelineNode
    {
        private readonly Func<T> _get;
        private readonly Action<T> _action;

        public ReactionStage(IPipelineStage input, Func<T> get, Action<T> action)
        {
            Name = "Reaction to " + input.Name;
            _get = get;
            _action = action;
            PipelineCore.Attach(input, this);
        }

        public string Name { get; }

        public T GetValue() => _get();

        public bool Update(ISet<IPipelineStage> changed, List<Action> reactions)
        {
            reactions.Add(() => _action(_get()));
            return true;
        }
    }
}
