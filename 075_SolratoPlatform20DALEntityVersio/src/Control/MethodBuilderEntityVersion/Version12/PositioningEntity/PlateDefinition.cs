namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    /// <summary>
    /// Represents the type and name of a plate.
    /// </summary>
    public class PlateDefinition
    {
        /// <summary>
        /// Gets or sets the type of the plate.
        /// </summary>
        /// <value>
        /// The type of the plate.
        /// </value>
        public string PlateType { get; set; }

        /// <summary>
        /// Gets or sets the name of the plate.
        /// </summary>
        /// <value>
        /// The name of the plate.
        /// </value>
        public string PlateName { get; set; }
    }
}
