namespace Solrato.Platform20.Control.MethodBuilderModel.CommandModels
{
  /// <summary>
  /// Refreshes the cycles and groups of a method
  /// </summary>
  public interface IMethodRefresher
  {
    /// <summary>
    /// Refreshes the cycles of the method.
    /// </summary>
    void RefreshCycles();

    /// <summary>
    /// Refreshes the positioning groups of the method.
    /// </summary>
    void RefreshGroups();
  }
}
