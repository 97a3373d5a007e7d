/*
 * Serializable vial subtype that adds no members, so a vial can be typed as empty while keeping
 * every PositioningVial field.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    using System.Runtime.Serialization;

    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
