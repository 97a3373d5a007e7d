/*
 * Contract for judging whether x values between fromX and toX are bad data.
 */
using System.Collections.ObjectModel;

namespace Solrato.Platform20.Common.CurveMath
{
    public interface IDipWarningsHandler
    {
        bool IsBadData(ReadOnlyCollection<float> xValues, float fromX, float toX);
    }
}
