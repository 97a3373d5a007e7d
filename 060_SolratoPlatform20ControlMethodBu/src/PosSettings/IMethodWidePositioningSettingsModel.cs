using System.Collections.Generic;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.MethodBuilderModel.PosSettings
{
  /// <summary>
  /// Public interface of the MethodWide Positioning
  /// </summary>
  public interface IMethodWidePositioningSettingsModel
  {
    /// <summary>
    /// Collection of selected positions and actions to modify.
    /// </summary>
    ISelectionHandler<HotelPosition> Selection { get; }

    /// <summary>
    /// True when every selected position is excluded. Use it to choose between include and exclude.
    /// </summary>
    bool AllSelectedPositionsAreExcluded { get; }

    /// <summary>
    /// True when every selected position is locked. Use it to choose between lock and unlock.
    /// </summary>
    bool AllSelectedPositionsAreLocked { get; }

    /// <summary>
    /// Whether the run is Gxp-published or not
    /// </summary>
    bool IsGxpPublished { get; }



    /// <summary>
    /// Defines whether series are kept together on the microplate
    /// </summary>
    IValue<bool> KeepSeriesTogether { get; }

    /// <summary>
    /// Defines whether MaximizeUsage should be enabled.
    /// </summary>
    IValue<bool> MaximizeUsage { get; }

    /// <summary>
    /// Defines whether a series should share a column/row with a differernt series.
    /// </summary>
    IValue<bool> PlaceSeriesInOwnColumnOrRow { get; }

    /// <summary>
    /// Defines the number of trays that should be used for placing the bottles.
    /// </summary>
    IValue<int>  DefinedNumberOfTrays { get; }

    /// <summary>
    /// Defines the type of positioning
    /// </summary>
   IValue<PositioningMode> PositioningMode { get; }

    /// <summary>
    /// Defines the row direction of foreseen positions
    /// </summary>
    IValue<PositioningVialRowDirection> VialRowDirection { get; }

    /// <summary>
    /// Get MethodType
    /// </summary>
    MethodType MethodType { get; }

    /// <summary>
    /// Number of trays that need to be defined for this method (depends on the instrument)
    /// </summary>
    int MaxNumberOfTrays { get; }

    /// <summary>
    /// Reset the positioning for the current method
    /// </summary>
    void ResetPositioning();

    /// <summary>
    /// Confirm and apply the positioning for the current method.
    /// </summary>
    void RunPositioning();


    /// <summary>
    /// These four actions return GxPRelatedIssues instead of Success when GxP rules block the
    /// change, so callers must check the result.
    /// </summary>
    PositioningActionResult IncludePositions(IEnumerable<HotelPosition> positions);

    PositioningActionResult ExcludePositions(IEnumerable<HotelPosition> positions);

    PositioningActionResult LockPositions(IEnumerable<HotelPosition> positions);

    PositioningActionResult UnlockPositions(IEnumerable<HotelPosition> positions);
  }
}
