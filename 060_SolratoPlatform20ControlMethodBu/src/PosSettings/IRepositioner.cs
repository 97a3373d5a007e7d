namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  /// <summary>
  /// Re-positioning model stuff
  /// </summary>
  public interface IRepositioner
  {
    /// <summary>
    /// Starts the positioning on demand, when manual actions have been done interactively with the microplate display method (tool bar actions and context menu)
    /// </summary>
    void RunPositioning();
  }
}
