namespace Solrato.Platform20.Control.InstrumentControlPresentation.ItemTypeHelpers
{
    /// <summary>
    /// All of the types of items that can go in the ActionList (either for display or for
    /// execution.
    /// </summary>
    public enum ActionListItemType
    {
        /// <summary>
        /// Unknown is the first member and so the default value of the enum.
        /// </summary>
        Unknown,
        MethodBuilderRun,
        Immobilization,
        SetAnalysisTemperature,
        SetTrayTemperature,
        SystemCheck,
        ChangeSolutions,
        ChangeChip,
        Refresh,
        Desorb,
        DesorbAndSanitize,
        Normalize,
        Shutdown,
        Wait,
        BufferConfiguration,
        /// <summary>
        /// ImmobilizationCheckpoint is listed apart from Immobilization, and InteractiveRun apart
        /// from MethodBuilderRun.
        /// </summary>
        ImmobilizationCheckpoint,
        InteractiveRun
    }
}
