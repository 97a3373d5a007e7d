namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Represents the empty positioning vial.
    /// </summary>
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
