/*
 * Holds one before-and-after pair of differing strings, as GetChangesBetweenLists produces them.
 */
namespace Solrato.Platform20.Common.Validation
{
    public class OriginalValueAndChangedValue
    {
        public string OriginalValue { get; set; }
        public string ChangedValue { get; set; }

        public OriginalValueAndChangedValue(string originalValue, string changedValue)
        {
            OriginalValue = originalValue;
            ChangedValue = changedValue;
        }
    }
}
