using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Common.Positioning
{
    /// <summary>
    /// Error texts per instrument series. A type found in the handler's descriptions is reported
    /// from them; any other type falls back to the fixed texts of AddError.
    /// </summary>
    public partial class ErrorHandler
    {
        private const string NoPositionsForAll = "Failed to find positions for all solutions";

        private readonly List<ErrorDescription> _descriptions = new List<ErrorDescription>();

        public ErrorHandler(Hotel hotel, IEnumerable<ErrorDescription> descriptions)
            : this(hotel)
        {
            _descriptions.AddRange(descriptions);
        }

        public static IReadOnlyList<ErrorDescription> Series8Errors { get; } = new[]
        {
            new ErrorDescription(ErrorType.CycleWithDifferentTrays,
                "All positions for a cycle need to be placed in the same tray",
                "Positions of one cycle are locked in different trays. All positions for a cycle need to be placed in the same tray."),
            new ErrorDescription(ErrorType.TransferVolumeSimulationFailedGeneric,
                NoPositionsForAll,
                ErrorDescription.CreateSuggestionList(NoPositionsForAll + ".",
                    "Change microplate type to one with more positions or larger volume.",
                    "Enable pooling for a commonly used solution or move it to the reagent bottle.",
                    "Reduce the number of cycles in the method."),
                NoPositionsForAll),
        };

        /// <summary>
        /// The position text is the plate name and well of the row's hotel position, e.g.
        /// "Plate 1 A3", or null when there is no row or it is not in a plate.
        /// </summary>
        private bool AddDescribedError(PositioningRow row, ErrorType errorType)
        {
            ErrorDescription description = _descriptions.FirstOrDefault(d => d.ErrorType == errorType);
            if (description == null)
            {
                return false;
            }

            HotelPosition hotelPosition = row?.InjectPosition?.HotelPosition;
            string position = hotelPosition == null ? null : _hotel.Trays[hotelPosition.TrayIndex][hotelPosition.RackIndex].Name + " " + hotelPosition.Position;
            if (row != null)
            {
                row.Error = new ErrorInfo(description.GetShortError(position), errorType);
            }

            string globalError = description.GetGlobalError(position);
            if (globalError != null)
            {
                _hotel.GlobalPositioningError = new ErrorInfo(globalError, errorType);
            }

            ErrorList.Add(new ErrorInfo(description.GetLongError(position), errorType));
            return true;
        }
    }
}
