namespace Solrato.Platform20.Control.Interfaces.Hotel
{
    using System;

    /// <summary>
    /// A class describing the state of the shelves on the hotel. This class exposes query methods
    /// but is mutable. It is simply data containing methods for encapsulating access to the data.
    /// It is a pure "Data Structure Server" class.
    /// </summary>
    public class HotelShelves : IHotelShelves, ICloneable
    {
        /// <summary>
        /// Shelves are numbered from 1, so index 0 of the tray array is never used.
        /// </summary>
        public const int MinHotelShelfIndex = 1;
        public const int MaxTinyHotelShelves = 1;
        public const int MaxSmallHotelShelves = 2;
        public const int MaxLarge8KHotelShelves = 6;

        private readonly bool[] _trayOnShelf;

        public HotelShelves(int shelfCount = 2, bool hasRemovableTray = true)
        {
            ShelfCount = shelfCount;
            HasRemovableTray = hasRemovableTray;
            // Sized for the largest hotel, 1 + 6 = 7 slots, whatever the shelf count. This lets
            // ShelfCount change without reallocating. Shelf counts above 6 would overflow the
            // indexer.
            _trayOnShelf = new bool[1 + MaxLarge8KHotelShelves];
        }

        /// <summary>
        /// The null checks in the chained call only keep it from throwing NullReferenceException.
        /// The body then throws ArgumentNullException for null.
        /// </summary>
        public HotelShelves(HotelShelves shelvesToCopy) : this(shelvesToCopy?.ShelfCount ?? MaxSmallHotelShelves, shelvesToCopy?.HasRemovableTray ?? true)
        {
            if (shelvesToCopy == null) throw new ArgumentNullException(nameof(shelvesToCopy));

            for (int i = MinShelf; i <= MaxShelf; ++i)
            {
                _trayOnShelf[i] = shelvesToCopy[i];
            }
        }

        /// <summary>
        /// True for six shelves or more.
        /// </summary>
        public bool Large8KHotel => ShelfCount >= MaxLarge8KHotelShelves;
        public bool HasRemovableTray { get; set; }
        public int MinShelf => MinHotelShelfIndex;
        public int MaxShelf => ShelfCount;
        public int ShelfCount { get; set; }

        private void ValidateShelfNumber(int shelfNumber)
        {
            if (shelfNumber < MinShelf || shelfNumber > MaxShelf) throw new ArgumentOutOfRangeException(nameof(shelfNumber));
        }

        /// <summary>
        /// Valid only for shelves from 1 to ShelfCount. Anything outside that range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public bool this[int shelfNumber]
        {
            get
            {
                ValidateShelfNumber(shelfNumber);
                return _trayOnShelf[shelfNumber];
            }

            set
            {
                ValidateShelfNumber(shelfNumber);
                _trayOnShelf[shelfNumber] = value;
            }
        }

        /// <summary>
        /// Method for setting a shelf to the specified value of tray present or not, without taking the hotel size into account.
        /// </summary>
        /// <param name="shelfNumber">The shelf number you want to set, must be valid for an Large8K.</param>
        /// <param name="isTrayPresent">Whether or not to set a tray present on this shelf.</param>
        public void SetTrayOnShelfIgnoringHotelSize(int shelfNumber, bool isTrayPresent)
        {
            // Checked against the largest hotel size, not ShelfCount, so shelves beyond the
            // current count can be set.
            if (shelfNumber < MinShelf || shelfNumber > MaxLarge8KHotelShelves)
                throw new ArgumentOutOfRangeException(nameof(shelfNumber));

            _trayOnShelf[shelfNumber] = isTrayPresent;
        }

        public void CopyStateFrom(HotelShelves source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));

            ShelfCount = source.ShelfCount;
            HasRemovableTray = source.HasRemovableTray;

            // Only the source's shelves are copied. Slots above its MaxShelf keep their old
            // values.
            for (int i = MinShelf; i <= source.MaxShelf; ++i)
            {
                _trayOnShelf[i] = source[i];
            }
        }

        /// <summary>
        /// Only shelves 1 to ShelfCount are checked. With zero shelves the result is false.
        /// </summary>
        public bool IsAny(bool wantedValue)
        {
            for (int i = MinShelf; i <= MaxShelf; ++i)
            {
                if (_trayOnShelf[i] == wantedValue)
                    return true;
            }

            return false;
        }

        public object Clone()
        {
            return new HotelShelves(this);
        }
    }
}
