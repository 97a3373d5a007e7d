/*
 * Answers whether any point in an X range falls under a dip warning with a positive flag. Each
 * warning applies from its Index up to the next warning's Index.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.DataGenerators
{
    public class DipWarningsHandler : IDipWarningsHandler
    {
        private readonly ICollection<DipWarning> _dipWarnings;

        public DipWarningsHandler(ICollection<DipWarning> dipWarnings)
        {
            if (dipWarnings == null) throw new ArgumentNullException("dipWarnings");

            _dipWarnings = dipWarnings;
        }

        public bool IsBadData(ReadOnlyCollection<float> xValues, float fromX, float toX)
        {
            if (xValues == null) { throw new ArgumentNullException("xValues"); }
          
            // Positions come from exact float matches through IndexOf, which returns -1 when a
            // value is absent. If toX is not found, the loop ends early and the method returns
            // false.
            for (float i = xValues.IndexOf(fromX); i <= (xValues.IndexOf(toX)); ++i)
            {
                if (_dipWarnings == null || !_dipWarnings.Any())
                {
                    return false;
                }
                if (!_dipWarnings.Any(dipWarning => dipWarning.Index <= i))
                {
                    continue;
                }
                // The governing warning is the one with the largest Index not above the point; if
                // several share that Index, the first one found decides.
                int validDipWarningIndex = _dipWarnings.Where(dipWarning => dipWarning.Index <= i).Max(x => x.Index);
                if (_dipWarnings.First(x => x.Index == validDipWarningIndex).Flag > 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
