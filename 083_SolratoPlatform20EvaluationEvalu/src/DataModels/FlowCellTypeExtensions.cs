/*
 * Conversions for FlowCellType: to a display label, to and from the cell numbers 1 to 4, and from
 * an active and reference pair to the matching subtracted value. Only the four single cells
 * convert to and from numbers; the subtracted values have labels but no number. Every unmatched
 * input throws, either ArgumentException or its subclass ArgumentOutOfRangeException, so a catch
 * of ArgumentException handles both. A typical chain: (short)4 gives Four, Four with reference
 * Three gives FourSubtractedWithThree, and that value's label is "4-3".
 */
using System;

using System.Diagnostics.CodeAnalysis;
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class FlowCellTypeExtensions
    {
        private const string FlowCellOneDisplayName = "1";
        private const string FlowCellTwoDisplayName = "2";
        private const string FlowCellTwoSubtractedWithOneDisplayName = "2-1";
        private const string FlowCellThreeDisplayName = "3";
        private const string FlowCellFourDisplayName = "4";
        private const string FlowCellFourSubtractedWithThreeDisplayName = "4-3";
        private const string FlowCellThreeSubtractedWithOneDisplayName = "3-1";
        private const string FlowCellFourSubtractedWithOneDisplayName = "4-1";

        /// <summary>
        /// Covers all eight values listed in the constants; any other value, such as an undefined
        /// cast integer, throws ArgumentOutOfRangeException.
        /// </summary>
        public static string ToDisplayName(this FlowCellType flowCellType)
        {
            switch (flowCellType)
            {
                case FlowCellType.One:
                    return FlowCellOneDisplayName;
                case FlowCellType.Two:
                    return FlowCellTwoDisplayName;
                case FlowCellType.TwoSubtractedWithOne:
                    return FlowCellTwoSubtractedWithOneDisplayName;
                case FlowCellType.Three:
                    return FlowCellThreeDisplayName;
                case FlowCellType.Four:
                    return FlowCellFourDisplayName;
                case FlowCellType.FourSubtractedWithThree:
                    return FlowCellFourSubtractedWithThreeDisplayName;
                case FlowCellType.ThreeSubtractedWithOne:
                    return FlowCellThreeSubtractedWithOneDisplayName;
                case FlowCellType.FourSubtractedWithOne:
                    return FlowCellFourSubtractedWithOneDisplayName;
                default:
                    throw new ArgumentOutOfRangeException(nameof(flowCellType));
            }
        }

        /// <summary>
        /// Subtracted values such as TwoSubtractedWithOne have no single number and throw here, so
        /// call this only on a plain cell.
        /// </summary>
        public static int ToFlowCellNumber(this FlowCellType flowCellType)
        {
            switch (flowCellType)
            {
                case FlowCellType.One:
                    return 1;
                case FlowCellType.Two:
                    return 2;
                case FlowCellType.Three:
                    return 3;
                case FlowCellType.Four:
                    return 4;
                default:
                    throw new ArgumentException("Invalid flow cell type.", nameof(flowCellType));
            }
        }

		[SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "flowCell-1", Justification = "It is a compiler optimization. We trust the compiler, right? Right? Guys?")]
		public static FlowCellType ToFlowCellType(this short flowCell)
        {
            // Inverse of ToFlowCellNumber for 1 to 4, so
            // ToFlowCellType((short)3).ToFlowCellNumber() is 3; 0, negatives and values above 4
            // throw ArgumentException.
            switch (flowCell)
            {
                case 1: return FlowCellType.One;
                case 2: return FlowCellType.Two;
                case 3: return FlowCellType.Three;
                case 4: return FlowCellType.Four;
                default: throw new ArgumentException("Invalid flow cell.", nameof(flowCell));
            }
        }

        /// <summary>
        /// Only four pairs are defined: 2 over 1, 3 over 1, 4 over 1 and 4 over 3. An active cell
        /// of One, or one that is already subtracted, fails on the outer switch and names active in
        /// the exception. A valid active cell with an unsupported reference, such as Three with
        /// Two, names reference instead.
        /// </summary>
        public static FlowCellType ConvertToSubtracted(this FlowCellType active, FlowCellType reference)
        {
            switch (active)
            {
                case FlowCellType.Two:
                    if (reference == FlowCellType.One)
                    {
                        return FlowCellType.TwoSubtractedWithOne;
                    }
                    throw new ArgumentOutOfRangeException(nameof(reference), reference, null);
                case FlowCellType.Three:
                    if (reference == FlowCellType.One)
                    {
                        return FlowCellType.ThreeSubtractedWithOne;
                    }
                    throw new ArgumentOutOfRangeException(nameof(reference), reference, null);
                case FlowCellType.Four:
                    switch (reference)
                    {
                        case FlowCellType.One:
                            return FlowCellType.FourSubtractedWithOne;
                        case FlowCellType.Three:
                            return FlowCellType.FourSubtractedWithThree;
                        default:
                            throw new ArgumentOutOfRangeException(nameof(reference), reference, null);
                    }
                default:
                    throw new ArgumentOutOfRangeException(nameof(active), active, null);
            }
        }

    }
}
