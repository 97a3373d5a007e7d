/*
 * Carries the data for a new cycle's start: cycle number, target temperature, forwarded client
 * method data and the cycle metadata. The constructor reads the StepPurpose, StepName and IsLocked
 * keys from the metadata and uses defaults when a key is absent. It keeps the whole collection as
 * well, so handlers can still read any other key.
 */
using System;
using Solrato.Platform20.Control.MethodRun.Metadata;

namespace Solrato.Platform20.Control.MethodRun.EventArgs
{
    /// <summary>
    /// Event data for indicating the client that a new cycle has been started.
    /// </summary>
    public class CycleStartedEventArgs : CycleBaseEventArgs
    {
        #region Edit Properties

        /// <summary>
        /// The full cycle metadata, including the keys already copied into the properties below.
        /// </summary>
        public MetadataCollection Metadata { get; private set; }

        /// <summary>
        /// Gets the number of the cycle.
        /// </summary>
        public int CycleNumber { get; private set; }

        /// <summary>
        /// Gets the name of the cycle, if any.
        /// </summary>
        public string StepName { get; private set; }

        /// <summary>
        /// None unless the metadata carries a StepPurpose text that
        /// ConvertStringToMethodRunStepPurpose recognises.
        /// </summary>
        public MethodRunStepPurpose StepPurpose { get; private set; }

        /// <summary>
        /// Set only in the constructor, from the IsLocked metadata key.
        /// </summary>
        public bool IsLocked { get; }

        /// <summary>
        /// Filled from the targetTemperature argument.
        /// </summary>
        public float Temperature { get; private set; }

        #endregion Edit Properties

        #region Helpers

        /// <summary>
        /// Compares the text, ignoring case, against the known purpose names in turn. For example,
        /// "analysis" gives Analysis, while "Foo" or "" gives None.
        /// </summary>
        internal static MethodRunStepPurpose ConvertStringToMethodRunStepPurpose(string text)
        {
            if (text.Equals("Startup", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.Startup;
            }
            else if (text.Equals("Analysis", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.Analysis;
            }
            else if (text.Equals("General", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.General;
            }
            else if (text.Equals("SolventCorrection", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.SolventCorrection;
            }
            else if (text.Equals("RmaxControl", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.RmaxControl;
            }
            else if (text.Equals("Conditioning", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.Conditioning;
            }
            else if (text.Equals("Immobilization", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.Immobilization;
            }
            else if (text.Equals("Calibration", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.Calibration;
            }
            else if (text.Equals("ChannelNormalization", StringComparison.OrdinalIgnoreCase))
            {
                return MethodRunStepPurpose.ChannelNormalization;
            }
            else
            {
                return MethodRunStepPurpose.None;
            }
        }

        #endregion Helpers

        /// <summary>
        /// Provided cycleData must be created by the client, but the theClientMethodData may be forwarded from the method start event.
        /// </summary>
        public CycleStartedEventArgs(object theClientMethodData, MetadataCollection cycleMetadata, int cycleNumber, float targetTemperature)
        {
            // Null metadata is rejected up front because every property below is read from it.
            if (cycleMetadata == null)
            {
                throw new ArgumentNullException(nameof(cycleMetadata));
            }

            StepPurpose = MethodRunStepPurpose.None;
            // The item variable declared here is reused by the StepName and IsLocked lookups that
            // follow.
            if (cycleMetadata.TryExtractValue("StepPurpose", out var item))
            {
                StepPurpose = ConvertStringToMethodRunStepPurpose(item.TextValue);
            }
            // Stays null when the metadata has no StepName key.
            StepName = null;
            if (cycleMetadata.TryExtractValue("StepName", out  item))
            {
                StepName = item.TextValue;
            }

            IsLocked = false;
            // True only for "True" in any casing. Values such as "yes" or "1" give false.
            if (cycleMetadata.TryExtractValue("IsLocked", out item))
            {
                IsLocked = item.TextValue.Equals("True", StringComparison.OrdinalIgnoreCase);
            }

            // The method-level client object is forwarded, while cycle data is left for the client
            // to set.
            ClientMethodData = theClientMethodData;
            Metadata = cycleMetadata;
            CycleNumber = cycleNumber;
            Temperature = targetTemperature;
        }

    }
}
