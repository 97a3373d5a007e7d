/*
 * Receives the new value after a change; contravariant in T.
 */
namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public interface IValueChangedCallback<in T>
    {
        void ValueChanged(T newValue);
    }
}
