namespace Solrato.Platform20.DAL.Entity.Models
{
    /// <summary>
    /// Enumeration of run types.
    /// </summary>
    public enum RunTypeEnumeration
    {
        /// <summary>
        /// Run type not defined.
        /// </summary>
        NotDefined,

        /// <summary>
        /// Reaction kinetics run (Method).
        /// </summary>
        Mdl,

        /// <summary>
        /// Immobilization run.
        /// </summary>
        Immobilization,
        
        /// <summary>
        /// Method Builder run.
        /// </summary>
        MethodBuilder,

        /// <summary>
        /// Tool driver run.
        /// </summary>
        ToolDriver,

        /// <summary>
        /// Griffin driver run.
        /// </summary>
        Griffin,

        /// <summary>
        /// Dock chip
        /// </summary>
        DockChip = 7,

        /// <summary>
        /// Undock chip
        /// </summary>
        UndockChip = 8,

        /// <summary>
        /// Set temperature of the sensor surface.
        /// </summary>
        SetAnalysisTemperature = 9,

        /// <summary>
        /// Set temperature of the tray.
        /// </summary>
        SetTrayTemperature = 10,

        /// <summary>
        /// Prime flow path of fluid system.
        /// </summary>
        Prime = 11,

        /// <summary>
        /// Sets the current rack tray.
        /// </summary>
        SetCurrentRackTray = 12,

        /// <summary>
        /// Changes buffer positions.
        /// </summary>
        ChangeBufferPosition = 13,

        /// <summary>
        /// Immobilization checkpoint (raises the immobilization number used in immobilization results).
        /// </summary>
        ImmobilizationCheckpoint = 15,

        /// <summary>
        /// Interactive run.
        /// </summary>
        InteractiveRun = 16
    }
}
