/*
 * Command contract adding no members; unlike CarryOverCommand, it is not sealed.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract]
    public class EjectTrayCommand : BaseCommand
    {
    }
}
