/*
 * Holds three ConstantOrVariable settings, one each for capture, analyte-or-similar and
 * enhancement, as an immutable value with value equality. Two instances are equal only when all
 * three settings match. The hash code is computed once in the constructor, because the get-only
 * properties cannot change afterwards, so instances can safely serve as dictionary or set keys.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    public class Combination
    {
        private readonly int _hashCode;

        public ConstantOrVariable Capture { get; }
        public ConstantOrVariable AnalyteOrSimilar { get; }
        public ConstantOrVariable Enhancement { get; }

        public Combination(
            ConstantOrVariable capture,
            ConstantOrVariable analyteOrSimilar,
            ConstantOrVariable enhancement)
        {
            Capture = capture;
            AnalyteOrSimilar = analyteOrSimilar;
            Enhancement = enhancement;

            // Seeds the hash and folds in each setting in a fixed order, so the same three values
            // in a different order give a different hash; the products overflow and wrap in the
            // default unchecked context.
            _hashCode = -65729141;
            _hashCode = (_hashCode * -1521134295) + capture.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + analyteOrSimilar.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + enhancement.GetHashCode();
        }

        /// <summary>
        /// Returns false for null or any other type; otherwise it compares capture, then analyte,
        /// then enhancement, and stops at the first mismatch.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is Combination v)
            {
                if (v.Capture.Equals(Capture))
                {
                    if (v.AnalyteOrSimilar.Equals(AnalyteOrSimilar))
                    {
                        return v.Enhancement.Equals(Enhancement);
                    }
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
