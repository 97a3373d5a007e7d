/*
 * Adapts a getter delegate and a setter delegate into an IParameterSource, so reads and writes of
 * a value on an object go through caller-supplied functions. Both delegates are required at
 * construction and are called unchanged on each Get and Set.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    using System;

    public sealed class DelegateParameterSource<TObject, TValue> : IParameterSource<TObject, TValue>
    {
        public DelegateParameterSource(
            Func<TObject, TValue> getter,
            Action<TObject, TValue> setter)
        {
            this.Getter = getter ?? throw new ArgumentNullException(nameof(getter));
            this.Setter = setter ?? throw new ArgumentNullException(nameof(setter));
        }

        private Func<TObject, TValue> Getter { get; }

        private Action<TObject, TValue> Setter { get; }

        public TValue Get(TObject source)
        {
            return this.Getter(source);
        }

        public void Set(TObject source, TValue value)
        {
            this.Setter(source, value);
        }
    }
}
