/*
 * Adds no members to PositioningVial; only its distinct type sets it apart.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
