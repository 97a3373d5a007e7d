namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains the memory check configurations
    /// </summary>
    public sealed class MemoryCheckConfiguration
    {
        /// <summary>
        /// Constructor of the memory check configurations
        /// </summary>
        /// <param name="availableMemoryLogThresholdMb">available memory threshold for logging in MB</param>
        public MemoryCheckConfiguration(float availableMemoryLogThresholdMb)
        {
            // The threshold is stored without any range check. Zero or negative values are
            // accepted.
            AvailableMemoryLogThresholdMb = availableMemoryLogThresholdMb;
        }

        /// <summary>
        /// The memory log threshold in MB
        /// </summary>
        public float AvailableMemoryLogThresholdMb { get; }
    }
}
