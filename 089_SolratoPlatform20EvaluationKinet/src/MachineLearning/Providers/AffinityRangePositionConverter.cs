/*
 * Maps RelativePosition to and from one flag for the affinity range position classification:
 * WithinAffinityRange is true and BeforeStart is false. The Try method returns false for any other
 * value, the throwing method turns that into an ArgumentException, and the reverse conversion only
 * produces these two positions.
 */
using System;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.Providers
{
    public static class AffinityRangePositionConverter
    {
        public static bool TryConvertToIsAffinityRangePositionClassificationAssigned(RelativePosition relativePosition,
            out bool isAffinityRangePositionClassificationAssigned)
        {
            // Any other value, such as AfterEnd, falls through to the failure path below.
            switch (relativePosition)
            {
                case RelativePosition.WithinAffinityRange:
                    isAffinityRangePositionClassificationAssigned = true;
                    return true;
                case RelativePosition.BeforeStart:
                    isAffinityRangePositionClassificationAssigned = false;
                    return true;
            }

            // The out parameter must still be assigned, and false here means nothing because the
            // method returns false.
            isAffinityRangePositionClassificationAssigned = false;
            return false;
        }

        public static bool ConvertToIsAffinityRangePositionClassificationAssigned(RelativePosition relativePosition)
        {
            if (!TryConvertToIsAffinityRangePositionClassificationAssigned(relativePosition, out var value))
            {
                throw new ArgumentException("Invalid relative position.", nameof(relativePosition));
            }

            return value;
        }

        public static RelativePosition ConvertToRelativePosition(bool isAffinityRangePositionClassificationAssigned)
        {
            return isAffinityRangePositionClassificationAssigned
                ? RelativePosition.WithinAffinityRange
                : RelativePosition.BeforeStart;
        }
    }
}
