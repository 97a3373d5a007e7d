/*
 * Holds a mutable float interval whose Size and Contains test follow any later change to Min or
 * Max.
 */
namespace Solrato.Platform20.Common.CurveMath
{
    public class FloatRange
    {

        public float Min { get; set; }
        public float Max { get; set; }

        public float Size
        {
            get { return Max - Min; }
        }
        
        /// <param name="max">must be > min</param>
        public FloatRange(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public bool Contains(float value)
        {
            // Both ends are inclusive, so for the range 1 to 3, Contains(1) and Contains(3) are
            // both true.
            return Min <= value && value <= Max;
        }
    }
}
