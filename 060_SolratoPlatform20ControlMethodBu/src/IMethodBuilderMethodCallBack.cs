namespace Solrato.Platform20.Control.MethodBuilderModel
{
  /// <summary>
  /// Simple Interface for the method builder method, used when it is required that the method needs to update some values
  /// </summary>
  public interface IMethodBuilderMethodCallBack
  {
    /// <summary>
    /// Compatibility may have changed
    /// </summary>
    void CompatibilityUpdated();
  }
}
