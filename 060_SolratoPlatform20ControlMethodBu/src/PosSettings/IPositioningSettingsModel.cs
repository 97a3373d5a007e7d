namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  using Solrato.Platform20.Common.Positioning;

  /// <summary>
  /// Positioning settings
  /// </summary>
  public interface IPositioningSettingsModel
  {
    /// <summary>
    /// Checks if a given group already has two or more locked positions with the same sample content
    /// </summary>
    /// <param name="group">The positioning group</param>
    /// <returns>true, if a given group already has two or more locked positions with the same sample content </returns>
    bool GroupHasTwoOrMoreLockedPositionsWithSameContent(PositioningGroup group);

    /// <summary>
    /// Unlocks the positions for a given group
    /// </summary>
    /// <param name="group">The positioning group</param>
    PositioningActionResult UnlockPositionsForGroup(PositioningGroup group);
  }
}
