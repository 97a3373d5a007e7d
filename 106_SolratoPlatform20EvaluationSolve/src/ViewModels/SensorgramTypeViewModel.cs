/*
 * Wraps a sensorgram type for display and exposes the type with its display name. The type is
 * fixed at construction, so no property ever changes.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.SolventCorrectionEditor.ViewModels
{
    public class SensorgramTypeViewModel : PropertyChangedNotifier
    {
        public SensorgramType SensorgramType { get; }

        public string DisplayName => SensorgramType.ToDisplayName();

        public SensorgramTypeViewModel(SensorgramType sensorgramType)
        {
            SensorgramType = sensorgramType;
        }
    }
}
