/*
 * Cleans a list of names for use as file or path names and reports which entries changed.
 * UpdateValuesIfNeeded returns a new list in the same order, with the text rejected by
 * ValidationString.ValidateInvalidFileNameCharacters removed from each entry.
 * GetChangesBetweenLists pairs original and cleaned entries by index and keeps only those that
 * differ.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Common.Validation
{
    public static class ValidationPathAndFileHelper
    {
        public static List<string> UpdateValuesIfNeeded(int itemMaxLength, List<string> valueList)
        {
            var updatedValueList = new List<string>();

            var validationString = new ValidationString(itemMaxLength);
            foreach (var listItem in valueList)
            {
                var changedValue = listItem;
                var result = validationString.ValidateInvalidFileNameCharacters(changedValue);
                // Each pass removes every occurrence of the matched text and validates again until
                // the name passes. Example: "a:b?c" first matches ":", giving "ab?c", then "?",
                // giving "abc".
                while (!result.IsValid)
                {
                    if (string.IsNullOrEmpty(result.InvalidCharacters))
                    {
                        // A failure with no matched text means the name is too short or too long,
                        // which removing characters cannot fix, so the method throws instead of
                        // looping. An empty input entry ends up here.
                        throw new System.ArgumentException("Validation return false but no invalid characters. Probably length of string is longer than sat max length.");
                    }

                    changedValue = changedValue.Replace(result.InvalidCharacters, string.Empty);

                    if (string.IsNullOrEmpty(changedValue))
                    {
                        // A name emptied by the removal gets a placeholder, so it does not fail as
                        // too short on the next pass.
                        changedValue = "(Invalid name)";
                    }

                    result = validationString.ValidateInvalidFileNameCharacters(changedValue);
                }

                if (!changedValue.Equals(listItem) && string.IsNullOrEmpty(changedValue))
                {
                    changedValue = "(Invalid name)";
                }

                updatedValueList.Add(changedValue);
            }

            return updatedValueList;
        }

        public static List<OriginalValueAndChangedValue> GetChangesBetweenLists(List<string> originalValueList, List<string> updatedValueList)
        {
            var originalAndUpdatedValueList = new List<OriginalValueAndChangedValue>();

            // Entries are matched by position, as UpdateValuesIfNeeded returns them, so lists of
            // different lengths are rejected.
            if (originalValueList.Count != updatedValueList.Count)
            {
                throw new System.ArgumentException("Both lists must be of the same length.");
            }

            for (var i = 0; i < originalValueList.Count; i++)
            {
                var item = originalValueList[i];
                var updatedItem = updatedValueList[i];

                // Ordinal string equality is used. Unchanged entries are left out, so an empty
                // result means nothing was cleaned.
                if (!item.Equals(updatedItem))
                {
                    var originalVolumeAndChangedVolume = new OriginalValueAndChangedValue(item, updatedItem);
                    originalAndUpdatedValueList.Add(originalVolumeAndChangedVolume);
                }
            }

            return originalAndUpdatedValueList;
        }
    }
}
