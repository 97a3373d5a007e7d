namespace Solrato.Platform20.Control.MethodBuilderModel.FlowCellUpdater
{
  using System;
  using Solrato.Platform20.Common.MethodBuilderModel.Models;

  /// <summary>
  /// Adding a capture command requires special treatment since it is not only a single command that should be added, but a whole new substructure
  /// </summary>
  public interface ICaptureAdder
  {
    /// <summary>
    /// Adding a capture command requires special treatment since it is not only a single command that should be added, but a whole new substructure
    /// </summary>
    BaseCommand AddCopyOfCaptureAndClearPartially(Guid commandId);
  }
}
