/*
 * Lets a source that works on TTo objects be used with TFrom objects: every Get and Set first runs
 * the transform on the incoming object, then forwards the result to the inner source.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Design", "CA1005:AvoidExcessiveParametersOnGenericTypes")]
    public sealed class ParameterSourceTransform<TFrom, TTo, TValue> : IParameterSource<TFrom, TValue>
    {
        public ParameterSourceTransform(Func<TFrom, TTo> transform, IParameterSource<TTo, TValue> value)
        {
            this.Transform = transform ?? throw new ArgumentNullException(nameof(transform));
            this.Value = value ?? throw new ArgumentNullException(nameof(value));
        }

        public Func<TFrom, TTo> Transform { get; }

        public IParameterSource<TTo, TValue> Value { get; }

        public TValue Get(TFrom obj)
        {
            return this.Value.Get(this.Transform(obj));
        }

        /// <summary>
        /// Set writes into whatever the transform returns, so the value reaches the original object
        /// only if that result refers into it.
        /// </summary>
        public void Set(TFrom obj, TValue value)
        {
            this.Value.Set(this.Transform(obj), value);
        }
    }
}
