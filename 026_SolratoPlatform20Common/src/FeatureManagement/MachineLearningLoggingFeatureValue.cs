namespace Solrato.Platform20.Common.FeatureManagement
{
    /// <summary>
    /// Describes possible configurations of MachineLearningLogging feature
    /// </summary>
    public enum MachineLearningLoggingFeatureValue
    {
        /// <summary>
        /// This value is the feature's only configuration.
        /// </summary>
        MachineLearningLogging,

        /// <summary>
        /// Other names callers use for that same single configuration.
        /// </summary>
        On = MachineLearningLogging,
        Enable = MachineLearningLogging,
        CollectLogs = MachineLearningLogging
    }
}
