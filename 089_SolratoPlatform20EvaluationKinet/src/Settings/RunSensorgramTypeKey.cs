using System;
using System.Globalization;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings
{
    /// <summary>
    /// Used as dictionary key in common settings storage. The run id is used for the run associated with
    /// the setting and the sensorgram type specifies for which sensorgram of the run the setting is intended.
    /// The sensorgram id of the settings entity does not necessarily match the run id. For example if surface
    /// must be selected from another evaluation item.
    /// </summary>
    internal readonly struct RunSensorgramTypeKey : IEquatable<RunSensorgramTypeKey>
    {
        public Guid RunId { get; }
        public SensorgramType SensorgramType { get; }

        /// <summary>
        /// Two keys are equal when both the run and the sensorgram type match. The sensorgram id
        /// stored in the entity is not part of the key.
        /// </summary>
        public RunSensorgramTypeKey(Guid runId, SensorgramType sensorgramType)
        {
            RunId = runId;
            SensorgramType = sensorgramType;
        }

        public override bool Equals(object obj)
        {
            return obj is RunSensorgramTypeKey key && Equals(key);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two fields in the usual seed-and-multiply pattern. Unchecked lets
                // the multiplication wrap around instead of throwing.
                var hashCode = 1537547080;
                hashCode = hashCode * -1521134295 + RunId.GetHashCode();
                hashCode = hashCode * -1521134295 + SensorgramType.GetHashCode();
                return hashCode;
            }
        }

        public bool Equals(RunSensorgramTypeKey other)
        {
            return RunId.Equals(other.RunId) && SensorgramType.Equals(other.SensorgramType);
        }

        public override string ToString()
        {
            // The text uses the display name of the sensorgram type and the current culture, so it
            // is meant for showing, not for parsing.
            return string.Format(CultureInfo.CurrentCulture, "RunId={0}; SensorgramType={1}", RunId, SensorgramType.ToDisplayName());
        }
    }
}
