/*
 * A PositioningVial subtype that adds no members and is serialized as its own contract type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
