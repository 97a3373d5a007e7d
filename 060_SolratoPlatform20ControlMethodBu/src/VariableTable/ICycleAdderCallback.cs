namespace Solrato.Platform20.Control.MethodBuilderModel.VariableTable
{
  using System.Collections.Generic;

  /// <summary>
  /// Callback for notes on pre-modifications
  /// </summary>
  public interface ICycleAdderCallback
  {
    /// <summary>
    /// Allows to note cycle added to the variable table
    /// </summary>
    /// <param name="cycleIds"> list of added cycle ids </param>
    void CycleAddedToTable(IEnumerable<int> cycleIds);
  }
}
