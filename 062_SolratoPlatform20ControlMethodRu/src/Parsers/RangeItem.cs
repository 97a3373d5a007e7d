/*
 * Holds an integer range parsed with invariant culture, where a single value is a range whose ends
 * match. The TryParse overloads always hand back a non-null item, even when they fail, and no
 * ordering between From and To is checked.
 */
using System;
using System.Globalization;
using System.Text;

namespace Solrato.Platform20.Control.MethodRun.Parsers
{
    class RangeItem
    {
        public int From { get; private set; }
        public int To { get; private set; }

        public bool IsSingleValue()
        {
            return From == To;
        }

        public RangeItem(int from, int to)
        {
            From = from;
            To = to;
        }

        public RangeItem(int value)
        {
            From = value;
            To = value;
        }

        /// <summary>
        /// The -1 ends mark an item that has not been filled in; each TryParse starts from this
        /// state.
        /// </summary>
        public RangeItem()
        {
            From = -1;
            To = -1;
        }

        /// <summary>
        /// On failure the item holds whatever was set so far: a bad "from" leaves -1/-1, and a bad
        /// "to" after a good "from" of 3 leaves 3/-1.
        /// </summary>
        public static bool TryParse(string from, string to, out RangeItem returnedItem)
        {
            returnedItem = new RangeItem();

            int parsedInt;
            if (!Int32.TryParse(from, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedInt))
            {
                return false;
            }
            returnedItem.From = parsedInt;

            if (!Int32.TryParse(to, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedInt))
            {
                return false;
            }
            returnedItem.To = parsedInt;
            return true;
        }

        public static bool TryParse(string theValue, out RangeItem returnedItem)
        {
            returnedItem = new RangeItem();

            int parsedInt;
            if (!Int32.TryParse(theValue, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out parsedInt))
            {
                return false;
            }
            returnedItem.From = parsedInt;
            returnedItem.To = parsedInt;
            return true;
        }

        /// <summary>
        /// Prints "4" when both ends are 4 and "3-7" for 3 to 7, so a parsed "4","4" prints back as
        /// one value.
        /// </summary>
        public override string ToString()
        {
            var returnedString = new StringBuilder(From.ToString(NumberFormatInfo.InvariantInfo));
            if (IsSingleValue())
                return returnedString.ToString();
            returnedString.Append('-');
            returnedString.Append(To.ToString(NumberFormatInfo.InvariantInfo));
            return returnedString.ToString();
        }
    }
}
