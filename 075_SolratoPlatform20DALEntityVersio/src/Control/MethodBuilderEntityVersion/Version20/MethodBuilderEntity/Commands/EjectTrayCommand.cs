/*
 * Eject-tray command with no members of its own; unlike most commands here it is not sealed.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity.Commands
{
    [DataContract]
    public class EjectTrayCommand  : BaseCommand
    {
    }
}
