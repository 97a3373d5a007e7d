/*
 * Adds flow-dependent time corrections for one curve: whenever the flow rate or the flow path
 * changes, it asks the Ifc for the flow cell's time offset under the new conditions and records it
 * from the time of the change through the base TimeCorrections. Nothing is recorded until both a
 * rate and a path are known, and a curve without a flow cell gets no corrections at all.
 */
using Solrato.Platform20.Control.MethodRun.FlowSystem;

namespace Solrato.Platform20.Control.MethodRun.DataProcessing
{
    public class IfcDependentTimeCorrections : TimeCorrections
    {
        private readonly Ifc _ifc;
        private readonly int _channelUsedByCurve = 1;
        private readonly int? _flowCellUsedByCurve;
        private float? _flowRate;
        private string _flowPath;

        // -----------------------------------------------------------
        public IfcDependentTimeCorrections(Ifc ifc, int flowChannel, int flowCellUsedByCurve)
        {
            // -1 means no channel was given, and channel 1 is used then.
            if (flowChannel == -1)
            {
                _channelUsedByCurve = 1;
            }
            else
            {
                _channelUsedByCurve = flowChannel;
            }
            if (flowCellUsedByCurve == -1)
            {
                // -1 means there is no flow cell, which makes SetFlow and SetFlowPath do nothing.
                _flowCellUsedByCurve = null;
            }
            else
            {
                _flowCellUsedByCurve = flowCellUsedByCurve;
            }
            _ifc = ifc;
        }

        // -----------------------------------------------------------
        private void AddNewTimeCorrection(int fromTimeMillis)
        {
            if (_flowRate is null || _flowPath is null)
            {
                // No flow specified => there is no time correction needed.
                return;
            }

            // _flowCellUsedByCurve is non-null here, because both setters return early when it is
            // null.
            var timeCorrectionMillis = _ifc.GetFlowCellTimeOffset(_flowCellUsedByCurve.Value, _flowPath, _flowRate.Value);
            AddNewTimeCorrection(fromTimeMillis, timeCorrectionMillis);
        }

        internal void SetFlow(int timeForChangeMillis, float flowRate)
        {
            if (_flowCellUsedByCurve is null)
            {
                return;
            }

            // A rate within 0.0001 of the current one counts as unchanged, so setting the same
            // rate again adds no further correction.
            if (_flowRate.HasValue && System.Math.Abs(_flowRate.Value - flowRate) < 0.0001f)
            {
                // Flow unchanged.
                return;
            }

            _flowRate = flowRate;
            AddNewTimeCorrection(timeForChangeMillis);
        }

        internal void SetFlowPath(int timeForChangeMillis, string flowPath)
        {
            if (_flowCellUsedByCurve is null)
            {
                return;
            }

            if (_flowPath == flowPath)
            {
                // No actual change.
                return;
            }

            _flowPath = flowPath;
            AddNewTimeCorrection(timeForChangeMillis);
        }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder("[channel=");
            sb.Append(_channelUsedByCurve);
            sb.Append(", flowCell=");
            if (_flowCellUsedByCurve.HasValue)
            {
                // AppendLine puts the base class output on a line of its own.
                sb.AppendLine(_flowCellUsedByCurve.ToString());
            }
            else
            {
                sb.AppendLine("null");
            }

            sb.Append(base.ToString());
            sb.Append("]");

            return sb.ToString();
        }
    }
}
