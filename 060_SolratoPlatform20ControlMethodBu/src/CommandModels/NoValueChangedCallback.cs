/*
 * A do-nothing value-change reaction for any value type, with one shared instance per type
 * argument.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class NoValueChangedCallback<T> : IValueChangeReaction<T>
    {
        public static readonly IValueChangeReaction<T> Instance = new NoValueChangedCallback<T>();

        public void OnValueChange(T newValue) {}
    }
}
