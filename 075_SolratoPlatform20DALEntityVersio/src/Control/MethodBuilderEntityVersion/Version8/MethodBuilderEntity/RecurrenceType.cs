/*
 * Recurrence options; None is 0 and is therefore the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    public enum RecurrenceType
    {
        None, Every, Distribute
    }
}
