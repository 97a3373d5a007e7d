namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
  /// <summary>
  /// Reaction on a boolean value change (mix, predip, clear solutions)
  /// </summary>
  public interface IBooleanValueChangedReaction : IValueChangeReaction<bool>
  {
  }
}
