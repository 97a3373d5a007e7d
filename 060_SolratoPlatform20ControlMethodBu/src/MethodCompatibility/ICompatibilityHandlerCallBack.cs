namespace Solrato.Platform20.Control.MethodBuilderModel.MethodCompatibility
{
  /// <summary>
  /// Completes the interface to Method Compatibility
  /// </summary>
  public interface ICompatibilityHandlerCallBack
  {
    /// <summary>
    /// Signal that compatibility has been updated
    /// </summary>
    void CompatibilityUpdated();
  }
}
