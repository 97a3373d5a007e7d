/*
 * Pairs a minimum and a maximum; IsValid is true only when Min is strictly less than Max.
 */
namespace DipCheck {
    public class MinMaxValue {
        public readonly int Min;
        public readonly int Max;
        public readonly bool IsValid;
        public MinMaxValue(int minValue, int maxValue)
        {
            Min = minValue;
            Max = maxValue;
            IsValid = (Min < Max);
        }
    }
}
