using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity.Immobilization
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum CommandTypeImmobilization
    {
        /// <summary>
        /// Numbering follows position: Inject is 0, LigandInject 1, Wash 2. An unset field reads as
        /// Inject.
        /// </summary>
        Inject
        , LigandInject
        , Wash
    }
}
