/*
 * Immutable bundle of the settings every parameter can read: data collection rate, running buffer
 * name and a controls handler. Equality is by value across all three fields. The hash code uses
 * the same fields with null treated as zero, so equal instances hash alike.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Contains general method wide data that all parameters can rely on.
    /// </summary>
    public readonly struct MethodWideData : IEquatable<MethodWideData>
    {
        public MethodWideData(int dataCollectionRateHz, string runningBuffer, IControlsHandler controls)
        {
            DataCollectionRateHz = dataCollectionRateHz;
            RunningBuffer = runningBuffer;
            Controls = controls;
        }

        public int DataCollectionRateHz { get; }

        public string RunningBuffer { get; }

        public IControlsHandler Controls { get; }

        public override bool Equals(object obj)
        {
            return obj is MethodWideData && Equals((MethodWideData)obj);
        }

        /// <summary>
        /// RunningBuffer is compared with string ==, which is ordinal and case-sensitive. Controls
        /// uses the default comparer, which is reference equality unless the handler type overrides
        /// Equals.
        /// </summary>
        public bool Equals(MethodWideData other)
        {
            return
                DataCollectionRateHz == other.DataCollectionRateHz &&
                RunningBuffer == other.RunningBuffer &&
                EqualityComparer<IControlsHandler>.Default.Equals(Controls, other.Controls);
        }

        /// <summary>
        /// A null RunningBuffer or Controls contributes 0, matching Equals, where two nulls are
        /// equal.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = -230808466;
            hashCode = hashCode * -1521134295 + DataCollectionRateHz.GetHashCode();
            hashCode = hashCode * -1521134295 + (RunningBuffer != null ? RunningBuffer.GetHashCode() : 0);
            hashCode = hashCode * -1521134295 + (Controls != null ? Controls.GetHashCode() : 0);
            return hashCode;
        }

        public static bool operator ==(MethodWideData left, MethodWideData right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(MethodWideData left, MethodWideData right)
        {
            return !(left == right);
        }
    }
}
