/*
 * A readable value plus SetValue, which takes a new T and returns a T.
 */
namespace Solrato.Platform20.Common.Patterns.Values
{
    public interface IValue<T> : IReadOnlyValue<T>
    {
        T SetValue(T newValue);
    }
}
