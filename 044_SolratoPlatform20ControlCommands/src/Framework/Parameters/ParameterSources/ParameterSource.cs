/*
 * Factory helpers: one builds a delegate-backed source for a given object type, and the other
 * wraps an existing source so it can be used with a different object type by first mapping that
 * object.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    using System;

    public static class ParameterSource
    {
        public static IParameterSource<TFrom, TValue> PreTransform<TFrom, TTo, TValue>(this IParameterSource<TTo, TValue> source, Func<TFrom, TTo> transform)
        {
            return new ParameterSourceTransform<TFrom, TTo, TValue>(transform, source);
        }
    }

    public static class ParameterSource<TObject>
    {
        public static IParameterSource<TObject, TValue> Create<TValue>(Func<TObject, TValue> getter, Action<TObject, TValue> setter)
        {
            return new DelegateParameterSource<TObject, TValue>(getter, setter);
        }
    }
}
