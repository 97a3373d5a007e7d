using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum CommandTypeImmobilization
    {
        /// <summary>
        /// Inject is 0, LigandInject 1 and Wash 2. A default-initialised field holds Inject.
        /// </summary>
        Inject
        , LigandInject
        , Wash
    }
}
