/*
 * A do-nothing boolean value-change reaction, shared through one static instance for callers that
 * need no response.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
    public sealed class NoBooleanValueChangedCallback : IBooleanValueChangedReaction, IValueChangeReaction<bool>
    {
        public static readonly IBooleanValueChangedReaction Instance = new NoBooleanValueChangedCallback();

        public void OnValueChange(bool newValue) {}
    }
}
