/*
 * Gives each enum value a random GUID the first time it is requested and returns the same GUID
 * afterwards, but only for the lifetime of this mapper. When mapIndividualBits is set, only
 * single-flag values are accepted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Solrato.Platform20.Control.InstrumentManagement.Utilities
{
    internal class EnumToGuidMapper<T>
    {
        readonly Dictionary<T, Guid> _idMap = new Dictionary<T, Guid>();
        private bool _mapIndividualBits;

        public EnumToGuidMapper(bool mapIndividualBits)
        {
            _mapIndividualBits = mapIndividualBits;
        }

        private static bool HasOnlyOneBitSet(T enumValue)
        {
            var number = Convert.ToUInt64(enumValue, NumberFormatInfo.InvariantInfo);
            // Subtracting one clears the lowest set bit and sets the bits below it, so the AND is
            // zero only for powers of two: 8 & 7 is 0, but 6 & 5 is 4. Zero is excluded
            // separately.
            return number != 0 && (number & (number - 1)) == 0;
        }

        internal Guid GetId(T enumValue)
        {
            if (_mapIndividualBits && HasOnlyOneBitSet(enumValue) == false)
            {
                throw new ArgumentException("Only values with a single bit set is allowed", "enumValue");
            }
            Guid guid;
            if (_idMap.TryGetValue(enumValue, out guid))
                return guid;
            guid = Guid.NewGuid();
            _idMap[enumValue] = guid;
            return guid;
        }
    }
}
