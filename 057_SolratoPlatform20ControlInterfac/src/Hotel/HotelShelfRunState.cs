namespace Solrato.Platform20.Control.Interfaces.Hotel
{
    /// <summary>
    /// A class for describing the run state of a single hotel shelf.
    /// </summary>
    public class HotelShelfRunState
    {
        /// <summary>
        /// Status keeps its default value.
        /// </summary>
        public HotelShelfRunState(int shelfNumber)
        {
            ShelfNumber = shelfNumber;
        }

        public HotelShelfRunState(int shelfNumber, HotelShelfStatus status)
        {
            ShelfNumber = shelfNumber;
            Status = status;
        }

        public int ShelfNumber { get; }
        public HotelShelfStatus Status { get; set; }
    }
}
