using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.MethodBuilder.Configuration
{
    /// <summary>
    /// Provides all the parameters needed to generate a method for ICommandCollectionPoly.
    /// </summary>
    public sealed class PolyPartConfiguration
    {
        public PolyPartConfiguration(IInjectConfiguration injectConfiguration,
                                            ParameterRange flowRate,
                                            ParameterRange dissocTime1Hz,
                                            ParameterRange dissocTime10And40Hz,
                                            IEnumerable<ParameterRange> volumeRangesPerPart)
        {
            // Every argument is required. Null fails at construction, so consumers can read the
            // properties without checks.
            InjectConfiguration = injectConfiguration ?? throw new ArgumentNullException(nameof(injectConfiguration));
            FlowRate = flowRate ?? throw new ArgumentNullException(nameof(flowRate));
            DissocTime1Hz = dissocTime1Hz ?? throw new ArgumentNullException(nameof(dissocTime1Hz));
            DissocTime10And40Hz = dissocTime10And40Hz ?? throw new ArgumentNullException(nameof(dissocTime10And40Hz));
            // The sequence is copied into a list once, so later changes to the caller's collection
            // do not alter the part count or ranges. A lazy query would also be evaluated only
            // here.
            VolumeRangesPerPart = volumeRangesPerPart?.ToList() ?? throw new ArgumentNullException(nameof(volumeRangesPerPart));
        }

        /// <summary>
        /// Gets the IInjectConfiguration.
        /// </summary>
        public IInjectConfiguration InjectConfiguration { get; }

        /// <summary>
        /// Gets the flow rate ranges for the cycle parts.
        /// </summary>
        public ParameterRange FlowRate { get; }

        /// <summary>
        /// Gets the dissociation time range for 1 Hz.
        /// </summary>
        public ParameterRange DissocTime1Hz { get; }

        /// <summary>
        /// Gets the dissociation time range for 10 and 40 Hz.
        /// </summary>
        public ParameterRange DissocTime10And40Hz { get; }

        /// <summary>
        /// Gets a list of ranges describing the injection volumes for each part.
        /// </summary>
        public IReadOnlyList<ParameterRange> VolumeRangesPerPart { get; }

        /// <summary>
        /// One injection per volume range, so three ranges give a three-part cycle. An empty
        /// sequence is accepted and yields zero.
        /// </summary>
        public int NumberOfInjections => VolumeRangesPerPart.Count;
    }
}
