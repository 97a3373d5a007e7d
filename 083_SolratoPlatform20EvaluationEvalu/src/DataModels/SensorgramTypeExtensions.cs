/*
 * Maps each sensorgram type to the label shown to users, as read by
 * CurveOrigin.SensorgramTypeDisplayName.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public static class SensorgramTypeExtensions
    {
        private const string SensorgramTypeNoneDisplayName = "None";
        private const string SensorgramTypeActDisplayName = "Active";
        private const string SensorgramTypeRefDisplayName = "Reference";
        private const string SensorgramTypeRefsubDisplayName = "Reference subtracted";
        private const string SensorgramTypeCorrDisplayName = "Corrected";

        public static string ToDisplayName(this SensorgramType sensorgramType)
        {
            switch (sensorgramType)
            {
                case SensorgramType.None:
                    return SensorgramTypeNoneDisplayName;
                case SensorgramType.Act:
                    return SensorgramTypeActDisplayName;
                case SensorgramType.Ref:
                    return SensorgramTypeRefDisplayName;
                case SensorgramType.RefSub:
                    return SensorgramTypeRefsubDisplayName;
                case SensorgramType.Corr:
                    return SensorgramTypeCorrDisplayName;
                // Unlike FlowCellType.ToDisplayName, an undefined value does not throw but falls
                // back to the "None" label, so an undefined value and SensorgramType.None look the
                // same.
                default:
                    return SensorgramTypeNoneDisplayName;
            }
        }
    }
}
