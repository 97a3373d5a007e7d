namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
    /// <summary>
    /// Represents a PlateDefinition.
    /// </summary>
    public class PlateDefinition
    {
        /// <summary>
        /// Gets or sets the plate type.
        /// </summary>
        /// <value>
        /// PlateType of the plate.
        /// </value>
        public string PlateType { get; set; }

        /// <summary>
        /// Gets or sets the plate name.
        /// </summary>
        /// <value>
        /// Name of the plate.
        /// </value>
        public string PlateName { get; set; }
    }
}
