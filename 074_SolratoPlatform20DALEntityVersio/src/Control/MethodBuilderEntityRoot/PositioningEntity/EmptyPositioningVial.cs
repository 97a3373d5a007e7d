/*
 * A PositioningVial subtype with no added members, so only its type sets it apart.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial: PositioningVial
    {
    }
}
