/*
 * A PositioningVial subtype with no added members, serialized as its own contract type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial : PositioningVial { }
}
