/*
 * Adds no members; registered on PositioningVial so its type survives serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity
{
    [DataContract]
    public class EmptyPositioningVial : PositioningVial
    {
    }
}
