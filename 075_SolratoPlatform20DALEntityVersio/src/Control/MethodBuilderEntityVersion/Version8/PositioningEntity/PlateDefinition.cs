namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.PositioningEntity
{
    /// <summary>
    /// Class that keeps track of the selected plate type and naming of the plate
    /// </summary>
    public class PlateDefinition
    {
        /// <summary>
        /// The type of plate (e.g. LargeTray)
        /// </summary>
        public string PlateType { get; set; }

        /// <summary>
        /// Description of plate
        /// </summary>
        public string PlateName { get; set; }
    }
}
