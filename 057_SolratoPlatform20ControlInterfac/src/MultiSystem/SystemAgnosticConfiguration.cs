using System;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem
{
    /// <summary>
    /// Contains all the system-agnostic configurations
    /// </summary>
    public sealed class SystemAgnosticConfiguration
    {
        /// <summary>
        /// Constructor of the system-agnostic configurations
        /// </summary>
        /// <param name="usageConfiguration">usage configuration</param>
        /// <param name="systemVerificationConfiguration">system verifiaction configuration</param>
        /// <param name="standbyConfiguration">standby configuration</param>
        /// <param name="memoryCheckConfiguration">memory check configuration</param>
        public SystemAgnosticConfiguration(UsageConfiguration usageConfiguration,
                                           SystemVerificationConfiguration systemVerificationConfiguration,
                                           StandbyConfiguration standbyConfiguration,
                                           MemoryCheckConfiguration memoryCheckConfiguration)
        {
            // All four parts are required. A null part fails at construction rather than when it
            // is first used.
            UsageConfiguration = usageConfiguration ?? throw new ArgumentNullException(nameof(usageConfiguration));
            SystemVerificationConfiguration = systemVerificationConfiguration ?? throw new ArgumentNullException(nameof(systemVerificationConfiguration));
            StandbyConfiguration = standbyConfiguration ?? throw new ArgumentNullException(nameof(standbyConfiguration));
            
            MemoryCheckConfiguration = memoryCheckConfiguration ?? throw new ArgumentNullException(nameof(memoryCheckConfiguration));
        }

        /// <summary>
        /// The usage configuration
        /// </summary>
        public UsageConfiguration UsageConfiguration { get; }

        /// <summary>
        /// System verification configuration
        /// </summary>
        public SystemVerificationConfiguration SystemVerificationConfiguration { get; }

        /// <summary>
        /// Standby configuration
        /// </summary>
        public StandbyConfiguration StandbyConfiguration { get; }

        /// <summary>
        /// Memory check configuration
        /// </summary>
        public MemoryCheckConfiguration MemoryCheckConfiguration { get; }
    }
}
