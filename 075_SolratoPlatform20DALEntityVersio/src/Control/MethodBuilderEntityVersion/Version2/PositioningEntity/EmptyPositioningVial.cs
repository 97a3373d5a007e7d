/*
 * PositioningVial subclass with no members; only its type sets it apart.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {}
}
