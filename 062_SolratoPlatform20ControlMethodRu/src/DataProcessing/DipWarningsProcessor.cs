using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    /// <summary>
    /// Holds warning flags in run-length form: an entry is stored only when the flag value changes.
    /// </summary>
    public class DipWarningsProcessor : IDipWarningsHandler
    {
        /// <summary>
        /// Entry i of _index and entry i of _warnings describe the same change point, so both lists
        /// must always have the same length.
        /// </summary>
        private readonly List<int> _index = new List<int>();        // keep these lists in sync !!!
        private readonly List<byte> _warnings = new List<byte>();   // keep these lists in sync !!!

        public int Length => _index.Count;
        public IReadOnlyList<byte> Warnings => _warnings.AsReadOnly();
        public IReadOnlyList<int> Indexes => _index.AsReadOnly();
        byte _lastWarningValue;

        public DipWarningsProcessor()
        {
        }

        // Constructor to be used to construct a DipWarningsProcessor for test.
        internal DipWarningsProcessor(IEnumerable<int> indexes, byte[] warnings)
        {
            _index.AddRange(indexes);
            _warnings.AddRange(warnings);
            // Throws if warnings is empty.
            _lastWarningValue = warnings[warnings.Length - 1];
        }

        /// <summary>
        /// Records a flag only when it differs from the previous one; e.g. values 0,0,4,4,0 at
        /// indexes 0 to 4 are stored as (0,0),(2,4),(4,0).
        /// </summary>
        internal void AddNewFlagValueIfNeeded(int index, byte warningValue)
        {
            // The first dip warning flag will use the index and bit field value.
            if (_index.Count > 0)
            {
                // Add this new flag if it is not the same as last.
                if (_lastWarningValue == warningValue)
                {
                    return;
                }
            }

            _index.Add(index);
            _warnings.Add(warningValue);
            _lastWarningValue = warningValue;
        }
        /// <summary>
        /// Returns true if a nonzero warning is in force at any point between fromX and toX. The
        /// stored indexes are positions in xValues, so every one of them must be in range for
        /// xValues.
        /// </summary>
        public bool IsBadData(ReadOnlyCollection<float> xValues, float fromX, float toX)
        {
            if (xValues == null)
            {
                throw new ArgumentNullException(nameof(xValues));
            }

            if (fromX > toX)
            {
                throw new ArgumentException("fromX > toX");
            }

            // A delay between dips is repeating the last warning value. So, to find out if there are warning indications between
            // fromX and toX we need the previous warning indication i.e the warnings that valid at fromX.
            // Use warning zero as default.
            byte lastWarningValue = 0;
            for (int i = 0; i < _index.Count; i++)
            {
                // The previous value that was valid until this warning was set in last iteration of this loop.
                byte previousWarningValue = lastWarningValue;
                float currentXVaue = xValues[_index[i]];
                // The current warning value becomes the next previous value.
                lastWarningValue = _warnings[i];

                // This dip warning indication is between fromX and toX. Warning indications before that timespan are not interesting.
                if (currentXVaue >= fromX)
                {
                    // fromX is a new warning or fromX is close to an existing warning indication.
                    if (Math.Abs(currentXVaue - fromX) < 0.0001 || previousWarningValue == 0)
                    {
                        if (currentXVaue <= toX && lastWarningValue > 0)
                        {
                            return true;
                        }

                        if (currentXVaue > toX)
                        {
                            // Warning index is outside warning range and we have alrady checked that the value are zero.
                            return false;
                        }
                    }
                    else if (previousWarningValue > 0)
                    {
                        // We got an active warning at fromX because previousWarningValue is valid at fromX.
                        return true;
                    }
                }
            }

            // The loop can have finisht with active warning value in lastWarningValue.

            return lastWarningValue > 0;
        }
    }
}
