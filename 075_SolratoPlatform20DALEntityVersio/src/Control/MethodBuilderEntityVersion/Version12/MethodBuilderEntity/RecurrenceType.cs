using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum RecurrenceType
    {
        /// <summary>
        /// None is 0, Every 1, Distribute 2. A zeroed field means None.
        /// </summary>
        None,
        Every,
        Distribute
    }
}
