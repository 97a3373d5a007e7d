/*
 * Maps a vial and its injection control type to the well color used for microplate display.
 */
namespace Solrato.Platform20.Control.MethodBuilderModel.Factories
{
  using Solrato.Platform20.Common.MethodBuilderModel.Models;
  using Solrato.Platform20.Common.Positioning.RackPositions;
  using Solrato.Platform20.Control.Common.Components.Microplate;

  public interface IWellColorProvider
  {
    WellColor GetColor(Vial vial, MethodRunInjectionControlType controlType);
  }
}
