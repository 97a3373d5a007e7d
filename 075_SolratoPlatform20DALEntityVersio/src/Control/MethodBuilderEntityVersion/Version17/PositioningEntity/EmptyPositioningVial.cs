/*
 * Empty PositioningVial subtype, listed as a KnownType on PositioningVial so it can be
 * deserialized polymorphically.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
