namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
  /// <summary>
  /// Interface to react on mix and predip position changes
  /// </summary>
  public interface IValueChangeReaction<TValue>
  {
    /// <summary>
    /// Single change handler
    /// </summary>
    /// <param name="newValue">New value of the position change</param>
    void OnValueChange(TValue newValue);
  }
}
