/*
 * Turns positioning error types into messages. Each message goes either onto the affected row or
 * into the hotel-wide positioning error, and a longer, advisory version is appended to a shared
 * list. AddError first offers the error to AddDescribedError and falls back to its fixed messages
 * only when that returns false. ErrorList keeps growing across calls, so it holds every message
 * added during the handler's lifetime.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Positioning
{
    using System;
    using Solrato.Platform20.Common.Positioning.Positions;

    /// <summary>
    /// Handles errors for <see cref="PositioningRow"/>s and Hotel
    /// </summary>
    public partial class ErrorHandler
    {
        /// <summary>
        /// Receives the hotel-wide errors and supplies rack names for the lock volume message.
        /// </summary>
        private Hotel _hotel;

        /// <summary>
        /// Keeps list of error messages with error type which apply in Hotel
        /// Used for conditional check box in SaveAs for pipette positions
        /// </summary>
        public List<ErrorInfo> ErrorList { get; }

        /// <summary>
        /// Initializes a new instance of <see cref="ErrorHandler"/>
        /// </summary>
        /// <param name="hotel"><see cref="Hotel"/></param>
        public ErrorHandler(Hotel hotel)
        {
            this._hotel = hotel;
            this.ErrorList = new List<ErrorInfo>();
        }

        /// <summary>
        /// Adds error
        /// </summary>
        /// <param name="row"><see cref="PositioningRow"/></param>
        /// <param name="errorType"><see cref="ErrorType"/></param>
        public void AddError(PositioningRow row, ErrorType errorType)
        {
            // A true result means the error was already recorded, so none of the fixed messages
            // below are written.
            if (AddDescribedError(row, errorType)) return;
            // Error types without a case here leave both the row and ErrorList unchanged.
            switch (errorType)
            {
                case ErrorType.MixError:
                    // Row-level cases set a short row.Error and add a longer list entry with
                    // remedies. The two texts may differ, as here, where only the list version
                    // mentions the locked mix position.
                    row.Error = new ErrorInfo("Mixing is not supported in the current plate. Change plate type.", errorType);
                    this.ErrorList.Add(new ErrorInfo("Mixing is not supported on the plate with a locked mix position on it. Please change plate type to one that supports mixing or move the mix well.", errorType));
                    break;
                case ErrorType.MixDidNotFit:
                    // This failure concerns the whole run, so the short message goes to the hotel
                    // rather than to the row, and the row is not touched.
                    this._hotel.GlobalPositioningError = new ErrorInfo("Failed to find positions for mixing wells. Mixing is not supported in all plate types.", errorType);
                    this.ErrorList.Add(new ErrorInfo("Failed to find positions for mixing wells. This problem might be mitigated by a change of microplate types to ones that support mixing.", errorType));
                    break;
                case ErrorType.MixNotSupportedInPlate:
                    row.Error = new ErrorInfo("Unable to place mixing wells on the selected plate", errorType);
                    this.ErrorList.Add(new ErrorInfo("Unable to place mixing wells on the selected plate. Mixing is not supported in all plate types. Change plate type or move the positions to a different plate.", errorType));
                    break;
                case ErrorType.TooLargeVolume:
                    row.Error = new ErrorInfo("One or several solutions have too large volume to be positioned in currently selected microplates", errorType);
                    this.ErrorList.Add(new ErrorInfo("One or several solutions have too large volume to be positioned in currently selected microplates. This problem might be mitigated by a change to microplates with larger volume, placement of a solution in the reagent bottle or method changes to decrease the volume needed.", errorType));
                    break;
                case ErrorType.TooLargeMixVolume:
                    row.Error = new ErrorInfo("One or several solutions have too large mix volume to be positioned in currently selected microplates", errorType);
                    this.ErrorList.Add(new ErrorInfo("One or several solutions have too large mix volume to be positioned in currently selected microplates. This problem might be mitigated by a change to microplates with larger volume, placement of a solution in the reagent bottle or method changes to decrease the volume needed.", errorType));
                    break;
                case ErrorType.OutOfPositions:
                    // Like MixDidNotFit and NoLargeEnoughPositions, this is reported hotel-wide.
                    // The list entry is flagged as carrying its own header and contains a
                    // multi-line hint list built with Environment.NewLine.
                    this._hotel.GlobalPositioningError = new ErrorInfo("Failed to find positions for all solutions", errorType);
                    this.ErrorList.Add(new ErrorInfo("Failed to find positions for all solutions." + Environment.NewLine +
                                                     Environment.NewLine +
                                                     "Try" + Environment.NewLine +
                                                     "•  Change microplate type to one with more positions or larger volume." + Environment.NewLine +
                                                     "•  Enable pooling for a commonly used solution or move it to the reagent bottle." + Environment.NewLine +
                                                     "•  Reduce the number of cycles in the method.", true, errorType));
                    break;
                case ErrorType.LockCannotPool:
                    // The short and listed texts are identical in this case.
                    row.Error = new ErrorInfo("More than one solution has been positioned in the same well", errorType);
                    this.ErrorList.Add(new ErrorInfo("More than one solution has been positioned in the same well", errorType));
                    break;
                case ErrorType.LockTooLittleVolume:
                    // The row's inject position must be a hotel position. Its tray and rack
                    // indexes select the rack whose name, followed by a space and the position
                    // text, is inserted into both messages.
                    HotelPosition hotelPosition = row.InjectPosition.HotelPosition;
                    string plateName = this._hotel.Trays[hotelPosition.TrayIndex][hotelPosition.RackIndex].Name + " " + hotelPosition.Position;
                    row.Error = new ErrorInfo("The solution in " + plateName + " has  too large volume to be positioned in selected well", errorType);
                    this.ErrorList.Add(new ErrorInfo("The solution in " + plateName + " has  too large volume to be positioned in selected well. Position the solution in a well with larger capacity or change the method to decrease the volume needed.", errorType));
                    break;
                case ErrorType.CannotSplitCycles:
                    row.Error = new ErrorInfo("All positions for a cycle need to be placed in the same tray", errorType);
                    this.ErrorList.Add(new ErrorInfo("Failed to place all positions from a cycle in the same tray due to manual positioned in different trays. All positions for a cycle need to be placed in the same tray.", errorType));
                    break;
                case ErrorType.NoLargeEnoughPositions:
                    // Reported hotel-wide like OutOfPositions, but without the header flag on the
                    // list entry.
                    this._hotel.GlobalPositioningError = new ErrorInfo("Failed to find large enough positions for all solutions", errorType);
                    this.ErrorList.Add(new ErrorInfo("Failed to find large enough positions for all solutions. This problem might be mitigated by a change to microplates with more positions or larger volumes or reduction of the number of cycles in the run.", errorType));
                    break;
                case ErrorType.UnableToPlaceUnlockedRowInLockedCycle:
                    row.Error = new ErrorInfo("Solutions in the same cycle cannot be placed in the same tray because too many positions are locked.", errorType);
                    this.ErrorList.Add(new ErrorInfo("Solutions in the same cycle cannot be placed in the same tray because too many positions are locked.", errorType));
                    break;
            }
        }
    }
}
